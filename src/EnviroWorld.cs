/*
 * Pool of scenery blocks for one world type: placing moves a random free block from
 * availablePatterns into _usedPatterns at a position, and PutBack or Reset return blocks and
 * restore their base positions.
 */
using System;
using System.Collections.Generic;
using PribeNex;
using UnityEngine;

[Serializable]
public class EnviroWorld
{
    public EnviroWorldType Type;
    public List<EnviroBlock> availablePatterns = new List<EnviroBlock>();
    private List<EnviroBlock> _usedPatterns = new List<EnviroBlock>();

    public void Initialize()
    {
        foreach (var enviroBlock in availablePatterns)
        {
            enviroBlock.Initialize();
        }
    }
    
    public void PutNewBlockAt(Vector3 pos)
    {
        // With three blocks already out, the oldest is returned first, so at most three are ever
        // in use.
        if (_usedPatterns.Count > 2) //maxim 3 woeerlds in view
        {
            PutBack(_usedPatterns[0]);
        }

        // Picks uniformly among free blocks; an empty pool gives index 0 and the lookup throws.
        var block = availablePatterns[UnityEngine.Random.Range(0, availablePatterns.Count)];
        availablePatterns.Remove(block);
        _usedPatterns.Add(block);
        block.OnActivated();

        block.transform.position = pos;
    }

    public void PutBack(EnviroBlock block)
    {
        block.ResetParameters();
        _usedPatterns.Remove(block);
        availablePatterns.Add(block);
    }

    public List<Vector3> GetCuttentSpawnedPositions()
    {
        var spawnedPositions = new List<Vector3>();
        
        foreach (var pattern in this._usedPatterns)
        {
            spawnedPositions.Add(pattern.transform.position);
        }

        return spawnedPositions;
    }

    public void Reset()
    {
        if(_usedPatterns.Count == 0) return;

        foreach (var block in Helpers.Reverse(_usedPatterns))
        {
            PutBack(block);
        }
    }
}
