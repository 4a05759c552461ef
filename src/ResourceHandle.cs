/*
 * Pairs a resource id with a loaded object; texture and gameObject cast it, returning null when it
 * has another type.
 */
using System;
using UnityEngine;

public class ResourceHandle
{
    public string resourceId;
    public UnityEngine.Object resource;

    public Texture2D texture
    {
        get { return resource as Texture2D; }
    }

    public GameObject gameObject
    {
        get { return resource as GameObject; }
    }
}
