/// <summary>
/// One mission: its target missionValue for the reported missionTypeID. A mission that is not
/// continuous has to be done within one game.
/// </summary>
[System.Serializable]
public class MissionData
{
    public int missionID;
    public int groupID;
    public int missionTypeID;
    public int missionValue;
    public bool isContinuous;
}
