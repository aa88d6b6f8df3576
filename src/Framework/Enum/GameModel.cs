/// <summary>The game modes: endless run, mission levels, their replays, and PVP.</summary>
public enum GameModel { endlessModel, missionModel, playRecord_endless, playRecord_mission, PVPModel }
