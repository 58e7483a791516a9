using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The worlds of the level, Beginning first; SceneManager counts the others from 1.
/// </summary>
public enum World
{
    Beginning,
    Forest,
    Desert,
    Night
}

/// <summary>
/// How many blocks a world has, by the world's name.
/// </summary>
[Serializable]
public class RealBlockCount
{
    public string world;
    public int count;
}

/// <summary>
/// One world of the level: its background particle colour and the order its blocks come in.
/// </summary>
[Serializable]
public class WorldSettings
{
    public World world;
    public Color backgroundParticleColor;
    public List<int> indexes = new List<int>();

    /// <summary>
    /// Adds from..to-1 to indexes in random order and returns them.
    /// </summary>
    public List<int> GetRandomPreset(int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            indexes.Insert(UnityEngine.Random.Range(0, indexes.Count + 1), i);
        }
        return indexes;
    }
}
