/// <summary>Recorded player operations of a run (replays).</summary>
public enum OperaType { Shoot, Shoot_left, Break, shrink, Extend, stay, swingLeft, swingRight, swingStop, resurgence, gameOver, playerDie }
