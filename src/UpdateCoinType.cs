/*
 * Defines ten enum values, numbered implicitly from game (0) to update (9).
 */
using UnityEngine;

public enum UpdateCoinType
{
    game,
    shop,
    video,
    offerwall,
    mission,
    upgrade,
    revive,
    skipRound,
    customization,
    update
}
