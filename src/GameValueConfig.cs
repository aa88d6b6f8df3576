/*
 * Serializable config row mapping a string key to an integer value.
 */
using System;

[Serializable]
public class GameValueConfig:ConfigDataBase
{
	public string key;
	public int value;
    public string description;
}
