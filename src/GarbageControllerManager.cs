/*
 * Holds a running flag from Awake until OnDestroy, and GCThread waits on that flag while holding
 * lockObject.
 */
using UnityEngine;
using System.Threading;

public class GarbageControllerManager : MonoBehaviour
{
    private bool isOwnerRunning;
    private Thread gcThread;
    private float frameCount;
    private object lockObject = new object();

    public int frameFreg = 30;

    private void Awake()
    {
        isOwnerRunning = true;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        isOwnerRunning = false;
    }

    void GCThread()
    {
        lock (lockObject)
        {
            // Polls every millisecond; OnDestroy clearing the flag is the only exit shown, and
            // lockObject stays held the whole time.
            while (isOwnerRunning)
            {
                Thread.Sleep(1);
            }
        }
    }
}
