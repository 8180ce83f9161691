/*
 * Serializable pair of a hash string and an integer file size.
 */
using System;


[Serializable]
public struct HashInfo
{
    public string hash;
    public int fileSize;

    public HashInfo(string _hash, int _fileSize)
    {
        hash = _hash;
        fileSize = _fileSize;
    }
}
