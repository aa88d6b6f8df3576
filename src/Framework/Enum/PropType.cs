/// <summary>Power-ups of the run.</summary>
public enum PropType { Invincible, Magnet, MoreCoin, Quickness }
