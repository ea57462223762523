// Stand-in for TextMeshPro: FindMatchMultiplayer names the namespace and uses nothing from it.
namespace TMPro { }
