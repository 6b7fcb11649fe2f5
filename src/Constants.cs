using UnityEngine;

/// <summary>
/// The game's fixed tables: game modes, languages, revive costs, missions and their rewards,
/// customizations and upgrades.
/// </summary>
public static class Constants
{
    #region game

    /// <summary>
    /// modeID starts at 1, the saved ppKeyCurrentGameModeId picks gameModes[modeID - 1].
    /// </summary>
    public static GameModeData[] gameModes =
    {
        new GameModeData { modeID = 1, modeName = "classic" },
        new GameModeData { modeID = 2, modeName = "speed" },
        new GameModeData { modeID = 3, modeName = "hardcore" }
    };

    /// <summary>
    /// Width of one game mode page of the home screen.
    /// </summary>
    public static float width = 720f;

    public static SystemLanguage[] enableLanguages = { SystemLanguage.English, SystemLanguage.French };

    /// <summary>
    /// Coins asked for the first and the second revive of a game.
    /// </summary>
    public static int[] reviveCost = { 100, 250 };

    #endregion

    #region missions

    /// <summary>
    /// Three missions per group, groups 1 to 8 in order. Types: 1 pandas killed, 2 coins collected,
    /// 7 round reached, 8 games finished, 19/20 fever launched, 29 seconds survived in one game,
    /// 34 seconds played, 35 games played, 37 revives, 42/43 furry launched. A group never holds
    /// a type twice, nor both 29 and 34 (they share one timer).
    /// </summary>
    public static MissionData[] missions =
    {
        new MissionData { missionID = 1, groupID = 1, missionTypeID = 35, missionValue = 3, isContinuous = true },
        new MissionData { missionID = 2, groupID = 1, missionTypeID = 1, missionValue = 20, isContinuous = true },
        new MissionData { missionID = 3, groupID = 1, missionTypeID = 2, missionValue = 20, isContinuous = true },

        new MissionData { missionID = 4, groupID = 2, missionTypeID = 7, missionValue = 3, isContinuous = false },
        new MissionData { missionID = 5, groupID = 2, missionTypeID = 8, missionValue = 5, isContinuous = true },
        new MissionData { missionID = 6, groupID = 2, missionTypeID = 19, missionValue = 1, isContinuous = true },

        new MissionData { missionID = 7, groupID = 3, missionTypeID = 29, missionValue = 60, isContinuous = false },
        new MissionData { missionID = 8, groupID = 3, missionTypeID = 42, missionValue = 1, isContinuous = true },
        new MissionData { missionID = 9, groupID = 3, missionTypeID = 1, missionValue = 100, isContinuous = true },

        new MissionData { missionID = 10, groupID = 4, missionTypeID = 37, missionValue = 1, isContinuous = true },
        new MissionData { missionID = 11, groupID = 4, missionTypeID = 2, missionValue = 100, isContinuous = true },
        new MissionData { missionID = 12, groupID = 4, missionTypeID = 20, missionValue = 2, isContinuous = false },

        new MissionData { missionID = 13, groupID = 5, missionTypeID = 34, missionValue = 300, isContinuous = true },
        new MissionData { missionID = 14, groupID = 5, missionTypeID = 7, missionValue = 5, isContinuous = false },
        new MissionData { missionID = 15, groupID = 5, missionTypeID = 43, missionValue = 2, isContinuous = false },

        new MissionData { missionID = 16, groupID = 6, missionTypeID = 35, missionValue = 15, isContinuous = true },
        new MissionData { missionID = 17, groupID = 6, missionTypeID = 19, missionValue = 5, isContinuous = true },
        new MissionData { missionID = 18, groupID = 6, missionTypeID = 1, missionValue = 300, isContinuous = true },

        new MissionData { missionID = 19, groupID = 7, missionTypeID = 29, missionValue = 120, isContinuous = false },
        new MissionData { missionID = 20, groupID = 7, missionTypeID = 37, missionValue = 3, isContinuous = true },
        new MissionData { missionID = 21, groupID = 7, missionTypeID = 2, missionValue = 500, isContinuous = true },

        new MissionData { missionID = 22, groupID = 8, missionTypeID = 7, missionValue = 8, isContinuous = false },
        new MissionData { missionID = 23, groupID = 8, missionTypeID = 42, missionValue = 5, isContinuous = true },
        new MissionData { missionID = 24, groupID = 8, missionTypeID = 8, missionValue = 25, isContinuous = true }
    };

    /// <summary>
    /// Coins for a finished group, indexed by its group id (index 0 unused).
    /// </summary>
    public static int[] missionsGroupReward = { 0, 50, 75, 100, 125, 150, 200, 250, 300 };

    #endregion

    #region shop

    /// <summary>
    /// id 0 is the skin worn by default. Level skins follow the missions levels of
    /// MissionsController (2, 10, 20, 30, 40).
    /// </summary>
    public static CustomizationData[] customizations =
    {
        new CustomizationData { id = 0, icon = "panda-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.coin, value = 0 } },
        new CustomizationData { id = 1, icon = "ninja-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.coin, value = 500 } },
        new CustomizationData { id = 2, icon = "pirate-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.coin, value = 1000 } },
        new CustomizationData { id = 3, icon = "octopus-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.level, value = 2 } },
        new CustomizationData { id = 4, icon = "gaz-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.level, value = 10 } },
        new CustomizationData { id = 5, icon = "imperatus-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.level, value = 20 } },
        new CustomizationData { id = 6, icon = "bonnet-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.level, value = 30 } },
        new CustomizationData { id = 7, icon = "bling-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.level, value = 40 } },
        new CustomizationData { id = 8, icon = "king-ico", unlockData = new CustomizationUnlockData { type = UnlockCustoType.pack, value = 0 } }
    };

    /// <summary>
    /// Ids as GameController reads them: 1 fever, 2 furry, 3 diamond, 4 hide support, 5 magnet,
    /// 6 coin x2. The levels match the icons MissionsController shows (5: upgrade-icon-2,
    /// 15: upgrade-icon-6, 25: upgrade-icon-3, 35: upgrade-icon-4).
    /// </summary>
    public static UpgradeData[] upgrades =
    {
        new UpgradeData { id = 1, unlockLevel = 0 },
        new UpgradeData { id = 2, unlockLevel = 5 },
        new UpgradeData { id = 3, unlockLevel = 25 },
        new UpgradeData { id = 4, unlockLevel = 35 },
        new UpgradeData { id = 5, unlockLevel = 0 },
        new UpgradeData { id = 6, unlockLevel = 15 }
    };

    #endregion
}
