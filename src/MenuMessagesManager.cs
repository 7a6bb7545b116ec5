/*
 * Steps through menu messages in order, or shows one chosen at random, before opening the main
 * menu. In ordered mode, each NextMessage call hides the current entry and shows the next, and the
 * menu loads once the index passes the end. In random mode, one entry of MessagesShowerRandom is
 * shown at start and any key press opens the menu.
 */
using UnityEngine;

public class MenuMessagesManager : MonoBehaviour
{
    public GameObject[] Messages;
    private int i;

    public bool Aleatorize;
    public GameObject[] MessagesShowerRandom;

    public GameObject MainMenu;
    public GameObject ParentMessages;
    // Start is called before the first frame update
    void Start()
    {
        if(Aleatorize)
        {
            // The integer Range excludes its maximum, so any entry can be picked but the index
            // never goes out of bounds.
            int random = UnityEngine.Random.Range(0, MessagesShowerRandom.Length);

            foreach (GameObject obj in MessagesShowerRandom)
            {
                obj.SetActive(false);
            }
            MessagesShowerRandom[random].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (i >= Messages.Length && !Aleatorize)
        {
            LoadMenu();
        }

        if (Aleatorize && Input.anyKeyDown)
        {
            LoadMenu();
        }
    }

    public void NextMessage()
    {
        // The current entry is hidden before advancing. When no entry follows, i equals the length
        // and the next Update loads the menu.
        Messages[i].SetActive(false);
        i++;
        if (i < Messages.Length)
        {
            Messages[i].SetActive(true);
        }
    }

    private void LoadMenu()
    {
        MainMenu.SetActive(true);
        if (ParentMessages != null)
        {
            ParentMessages.SetActive(false);
        }
        // Deactivating this object stops Update, so LoadMenu runs only once.
        gameObject.SetActive(false);
    }
}
