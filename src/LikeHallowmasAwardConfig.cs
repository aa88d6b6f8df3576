/*
 * Serializable config row pairing an integer id with a player part type name.
 */
using System;

[Serializable]
public class LikeHallowmasAwardConfig : ConfigDataBase {
    public int id;
    public string playerPartType;
    public string description;
}
