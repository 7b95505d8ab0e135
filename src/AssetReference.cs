/*
 * Unity asset that stores a single reference to any Unity object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetReference : ScriptableObject
{
    public const string PATH_ASSET_REFERENCES = "AssetReferences";
    
    public UnityEngine.Object asset;
}
