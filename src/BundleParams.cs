/*
 * Holds one bundle's name, file name, versions, size and CRC as a serializable value, with the
 * file name doubling as its URL.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public struct BundleParams
{
    public string name;
    public string fileName;
    public int version;
    public int fileSize;
    public uint crc;
    public int fullVersion;

    public string bundleURL
    {
        // Returns fileName unchanged, with no base path or prefix added.
        get { return fileName; }
    }
}
