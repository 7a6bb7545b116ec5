/*
 * Loads an audio clip for the importer's uri through a UnityWebRequest and reports progress and
 * state from the pending operation. Import starts the request plus a coroutine that waits for it,
 * stores the clip, releases the request on success and then calls OnLoaded. Abort cancels and
 * releases the request and stops that coroutine.
 */
using UnityEngine;
using System.Collections;
using NAudio.Wave;

[AddComponentMenu("AudioImporter/Mobile Importer")]
public class MobileImporter : AudioImporter
{
    UnityEngine.Networking.UnityWebRequest webRequest;
    AsyncOperation operation;

    public override float progress
    {
        get
        {
            if (operation == null) return 0;
            return operation.progress;
        }
    }

    public override bool isDone
    {
        get
        {
            if (operation == null) return false;
            return operation.isDone;
        }
    }

    public override bool isInitialized
    {
        // Initialized is reported as soon as the request operation is done.
        get { return isDone; }
    }

    public override bool isError
    {
        get
        {
            // A request that loaded is released, so after that isError is false and error is
            // empty; a failed one is kept, so both report the failure.
            if (webRequest == null) return false;
            return webRequest.isNetworkError || webRequest.isHttpError;
        }
    }

    public override string error
    {
        get
        {
            if (webRequest == null) return string.Empty;
            return webRequest.error;
        }
    }

    /// <summary>
    /// Only acts while a request is held, so after a successful load it does nothing.
    /// </summary>
    public override void Abort()
    {
        if (webRequest != null)
        {
            webRequest.Abort();
            webRequest.Dispose();
            webRequest = null;

            StopAllCoroutines();
        }
    }

    protected override void Import()
    {
        webRequest = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip(uri.AbsoluteUri, AudioType.UNKNOWN);
        operation = webRequest.SendWebRequest();
        StartCoroutine(WaitForWebRequest());
    }

    System.Collections.IEnumerator WaitForWebRequest()
    {
        yield return operation;

        // GetContent runs even when the request failed; isError is checked only afterwards, to
        // decide whether to release the request.
        audioClip = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(webRequest);
        if (!isError)
        {
            webRequest.Dispose();
            webRequest = null;
        }

        OnLoaded();
    }
}
