/*
 * Serializable weekly challenge record, identified only by its week number.
 */
using System;

[Serializable]
public class WeeklyChallengeData
{
    public int weekID;
}
