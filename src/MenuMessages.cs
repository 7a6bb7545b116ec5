/*
 * Hides every message, then shows the first three one by one, Wait seconds apart. After one more
 * wait it tells the manager to advance, so the default sequence takes 8 seconds and needs at least
 * three entries in Messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuMessages : MonoBehaviour
{
    public GameObject[] Messages;
    public float Wait = 2;
    private int i;
    public MenuMessagesManager manager;
    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject obj in Messages)
        {
            obj.SetActive(false);
        }
        StartCoroutine(WaitToShowMessage());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator WaitToShowMessage()
    {
        yield return new WaitForSeconds(Wait);
        Messages[i].SetActive(true);
        yield return new WaitForSeconds(Wait);
        i++;
        Messages[i].SetActive(true);
        yield return new WaitForSeconds(Wait);
        i++;
        Messages[i].SetActive(true);
        yield return new WaitForSeconds(Wait);
        manager.NextMessage();
    }
}
