/*
 * Empty-club panel whose two buttons open the UIClub form in create mode or join mode. Each button
 * sets ClubManager's CurClubType and resets the city level to 0 before opening the form; create
 * also clears the selected city.
 */
using UnityEngine;
using GameProtocol;

public class UIClub_None : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void _Show()
    {

    }
    public void btnCreateClub()
    {
        CityMgr.SelectCity = null;
        Singleton<ConfCity>.Instance.CurLevel = 0;
        ClubManager.Instance.CurClubType = UITypeEnum.Create_Have;
        UIClub mClub = UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP);
    }
    public void btnJoinClub()
    {
        ClubManager.Instance.CurClubType = UITypeEnum.Club_Join;
        Singleton<ConfCity>.Instance.CurLevel = 0;

        UIClub mClub = UIFormManager.OpenForm<UIClub>(UILayerType.LATER_UP);
    }
}
