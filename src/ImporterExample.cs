using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
#if UNITY_WEBGL
#endif

public class ImporterExample : MonoBehaviour
{
    public Browser browser;
    public AudioImporter importer;
    public AudioSource audioSource;

    void Awake()
    {
        browser.FileSelected += new Action<string>(OnFileSelected);
    }

    void OnFileSelected(string path)
    {
        Destroy(audioSource.clip);
        StartCoroutine(Import(path));
    }

    System.Collections.IEnumerator Import(string path)
    {
        importer.Import(path);
        while (!importer.isInitialized && !importer.isError)
            yield return null;
        if (importer.isError)
            Debug.LogError(importer.error);

        audioSource.clip = importer.audioClip;
        audioSource.Play();
    }
}
