// The menus of the scene: car and level shops with their cards and dialogs, missions, sound toggles.
using UnityEngine;

public partial class GameScene
{
    void Shops()
    {
    }
}
