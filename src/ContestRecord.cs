/*
 * Holds one serializable contest entry: its type, level and record.
 */
using System;
using UnityEngine;

[Serializable]
public class ContestRecord
{
    public ContestType contestType;
    public ScInt contestLevel = (ScInt)0;
    public ScInt record = (ScInt)3;
}
