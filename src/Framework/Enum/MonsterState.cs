/// <summary>States of the chasing monster.</summary>
public enum MonsterState { countDown, ready, Normal, BeforeMadRun, MadRun }
