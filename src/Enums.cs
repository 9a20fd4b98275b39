/// <summary>
/// Every kind of piece that can stand on a tile.
/// </summary>
public enum EElement
{
    nothing,
    player,
    pastPlayer,
    rock,
    diamond,
    key,
    bomb,
    bombBig,
    bombProximity,
    dynamite,
    dynamiteBig,
    dynamiteActive,
    DynamiteBigActive,
    egg,
    eggGem,
    enemy1,
    enemy2,
    grass,
    wall
}

/// <summary>
/// Flags tested with Util.isGroup; crush and playerCatchIt are unions of the basic flags.
/// </summary>
[System.Flags]
public enum EElementGroup
{
    nothing = 0,
    player = 1,
    rock = 2,
    diamond = 4,
    destructible = 8,
    enemyIgnore = 16,
    enemy = 32,
    bomb = 64,
    egg = 128,
    crush = rock | bomb | egg,
    playerCatchIt = diamond
}

/// <summary>
/// Floor tile kinds. The three switch colours keep one order for buttons and for blocks, each
/// counted from its red.
/// </summary>
public enum EMapTile
{
    nothing,
    solid,
    door,
    switchRed,
    switchBlue,
    switchYellow,
    switchBoxRed,
    switchBoxBlue,
    switchBoxYellow,
    timeMachine,
    teleportEntrance,
    teleportExit
}
