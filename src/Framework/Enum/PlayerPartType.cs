/// <summary>The parts a player unlocks: head icon, role skin, trail effect.</summary>
public enum PlayerPartType { HeadIcon, RoleSkin, TrailEffect }
