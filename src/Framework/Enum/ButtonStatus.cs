/// <summary>States of a HUD touch button.</summary>
public enum ButtonStatus { None, Press, Flicker, CanClick }
