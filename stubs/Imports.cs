// Stand-in for packages that src only imports (using), never calls: each namespace is declared empty.
namespace TMPro { }
namespace Vectrosity { }
namespace PathologicalGames { }
namespace EZ_Pooling { }
namespace ObjectPooling { }
namespace DigitalRubyShared { }
namespace GameAnalyticsSDK { }
namespace AC.Common { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Purchasing.Security { }
