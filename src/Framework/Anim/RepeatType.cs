/// <summary>How often an AnimSystem animation runs.</summary>
public enum RepeatType { Once }
