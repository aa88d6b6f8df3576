// Stand-in for SDK namespaces that the game only names in a using (pool manager, PlayMaker, Umeng, SDK2, server cluster).
namespace PathologicalGames { }
namespace HutongGames.PlayMaker { }
namespace Umeng { }
namespace SDK2 { }
namespace sy.SrvCluster { }
