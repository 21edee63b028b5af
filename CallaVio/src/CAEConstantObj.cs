/*
 * Picks one of two configuration assets by ActiveIndex and passes it to CAEConstant.Read. Init is
 * a plain public method, so some other code must call it.
 */
using UnityEngine;
using CallaVio.UniCAE.Config;
using System;

public class CAEConstantObj : MonoBehaviour
{
    public TextAsset ProductionConfig;
    public TextAsset TestingConfig;
    public int ActiveIndex;

    private TextAsset[] Files;

    public void Init()
    {
        Files = new TextAsset[2];

        Files[0] = ProductionConfig;
        Files[1] = TestingConfig;

        // Index 0 selects ProductionConfig and 1 selects TestingConfig. An index of 2 or more
        // throws here, while a negative index fails on the array access below.
        if (ActiveIndex >= Files.Length)
        {
            throw new ArgumentOutOfRangeException("[UniCAE-Constant] active index is out of range");
        }

        TextAsset activeFile = Files[ActiveIndex];

        if (null == activeFile)
        {
            throw new ArgumentException("[UniCAE-Constant] the active index is invalid file");
        }

        CAEConstant.Read(activeFile);
    }
}
