/*
 * Serializable config row mapping a key to a URL string.
 */
using System;

[Serializable]
public class NormalURLConfig : ConfigDataBase {
    public string key;
    public string URL;
    public string description;
}
