/*
 * Sends prepared content to a share channel chosen by the user. OpenShareWnd stores the content in
 * static fields and opens the form. Each channel button runs DoShare, which picks a ZSDK call by
 * channel and by SHARE_TYPE, then clears the static data with InitShareData and closes the form
 * after 0.2 seconds. Because the data is static, only the content from the most recent
 * OpenShareWnd call is shared. IsOpened reports whether an active UIShare sits under
 * Anchor_Center.
 */
using UnityEngine;

public class UIShare : UIForm
{
	/// <summary>
	/// Shared by every UIShare instance; filled by OpenShareWnd and reset by InitShareData.
	/// </summary>
	private static string s_strTitle;
	private static string s_strDesc;
	private static string s_strLink;
	private static byte[] s_pPic;
	public static void InitShareData()
	{
		s_typeShare = SHARE_TYPE.ST_NONE;
		s_strTitle = null;
		s_strDesc = null;
		s_strLink = null;
		s_pPic = null;
	}
	/// <summary>
	/// title defaults to the literal shown; desc, link and the picture default to null. strName is
	/// passed on to OpenForm.
	/// </summary>
	public static void OpenShareWnd(SHARE_TYPE st, string title = "德友圈", string desc = null, string link = null, byte[] bs = null,string strName = null)
	{
		s_typeShare = st;
		s_strTitle = title;
		s_strDesc = desc;
		s_strLink = link;
		s_pPic = bs;

		UIFormManager.OpenForm<UIShare>(UILayerType.LATER_UP, ShowHideDirection.none, ShowHideDirection.none, 
            UIAnchorType.CENTER, true, "UIShare",false,strName);
	}

	/// <summary>
	/// ST_NONE matches no case in DoShare, so after InitShareData a share sends nothing.
	/// </summary>
	private static SHARE_TYPE s_typeShare = SHARE_TYPE.ST_NONE;

	public static bool IsOpened()
	{
		GameObject mAnchor_Center = GameObject.Find("Anchor_Center");
		if (mAnchor_Center == null)
		{
			return false;
		}

		// Looks only at a direct child named UIShare under Anchor_Center; a window anywhere else
		// counts as closed.
		Transform t = mAnchor_Center.transform.Find("UIShare");
		if (t == null)
		{
			return false;
		}

		var go = t.gameObject;
		if(go != null)
		{
			var uis = go.GetComponent<UIShare>();
			if( uis != null )
			{
				// An instance that exists but is inactive or disabled counts as closed.
				if( uis.isActiveAndEnabled )
				{
					return true;
				}
			}
		}

		return false;
	}

	void Update()
	{
		if( Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape ))
        {
            OnClose();
        }
	}

	private void DoShare(SHARE_CHANNEL sc)
	{
		if( sc==SHARE_CHANNEL.SC_WEIXIN || sc==SHARE_CHANNEL.SC_FRIEND_CIRCLE )
		{
            //微信分享
			int iFriend = 0;
			// SC_WEIXIN and SC_FRIEND_CIRCLE use the same calls and differ only in this flag, 0 or
			// 1.
			if (sc == SHARE_CHANNEL.SC_FRIEND_CIRCLE)
				iFriend = 1;

			switch( s_typeShare )
			{
			case SHARE_TYPE.ST_TEXT:
				ZSDK.Instance.SendWXText(s_strDesc,iFriend);
				break;
			case SHARE_TYPE.ST_PIC:
				ZSDK.Instance.SendWXImage(s_pPic,iFriend);
				break;
			case SHARE_TYPE.ST_PIC_LINK:
				ZSDK.Instance.SendWXWebpage(s_strTitle,s_strDesc,s_strLink,s_pPic,iFriend);
				break;
			}
		}

         //QQ分享
		else if (sc == SHARE_CHANNEL.SC_QQ)
		{
			switch (s_typeShare)
			{
				case SHARE_TYPE.ST_TEXT:
					// Text shares to SC_QQ and SC_QQ_ZONE carry a bundled icon encoded as JPG
					// bytes. If no texture is found at that Resources path, nothing is sent.
					Texture2D tTexture2D = Resources.Load("Atlas/icon-share") as Texture2D;//"icon-share"
					if (tTexture2D)
					{
						byte[] content = tTexture2D.EncodeToJPG();
						if (content != null)
						{
                            ZSDK.Instance.SendBitmapAndWordsToFriends(StringUtility.Localize(50070017, "德友圈"), s_strDesc, "http://www.share-site.example", true, content, false);
						}
					}
					break;
				case SHARE_TYPE.ST_PIC:
                    ZSDK.Instance.SendBitmapAndWordsToFriends(StringUtility.Localize(50070017, "德友圈"), StringUtility.Localize(50070022, "德友圈分享"), "http://www.share-site.example", false, s_pPic,false);
					break;
				case SHARE_TYPE.ST_PIC_LINK:
					ZSDK.Instance.SendBitmapAndWordsToFriends(s_strTitle,s_strDesc,s_strLink,true,s_pPic,false);
					break;
				default:
					break;
			}
		}

        //QQ 空间
		else if (sc == SHARE_CHANNEL.SC_QQ_ZONE)
		{
			switch (s_typeShare)
			{
				case SHARE_TYPE.ST_TEXT:
					Texture2D tTexture2D = Resources.Load("Atlas/icon-share") as Texture2D;//"icon-share"
					if (tTexture2D)
					{
						byte[] content = tTexture2D.EncodeToJPG();
						if (content != null)
						{
                            ZSDK.Instance.SendBitmapAndWordsToQzone(StringUtility.Localize(50070017, "德友圈"), s_strDesc, "http://www.share-site.example",true,content);
						}
					}
					break;
				case SHARE_TYPE.ST_PIC:
                    ZSDK.Instance.SendBitmapAndWordsToQzone(StringUtility.Localize(50070017, "德友圈"),  StringUtility.Localize(50070022, "德友圈分享"), "http://www.share-site.example",false,s_pPic);
					break;
				case SHARE_TYPE.ST_PIC_LINK:
                    ZSDK.Instance.SendBitmapAndWordsToQzone(s_strTitle,s_strDesc,s_strLink,true,s_pPic);
					break;
				default:
					break;
			}
		}
		else if (sc == SHARE_CHANNEL.SC_FACEBOOK)
		{
			switch (s_typeShare)
			{
				// For SC_FACEBOOK, a text share falls back to a fixed link when none was given.
				case SHARE_TYPE.ST_TEXT:
					//文本，链接，图片
					if (string.IsNullOrEmpty(s_strLink))
					{
						ZSDK.Instance.ShareTextToFacebook("http://www.share-site.example", s_strTitle, s_strDesc);
					}
					else
					{
						ZSDK.Instance.ShareTextToFacebook(s_strLink, s_strTitle, s_strDesc);
					}
					break;
				case SHARE_TYPE.ST_PIC:
				// Both picture types send only s_pPic to SC_FACEBOOK; the title, description and
				// link are dropped.
				case SHARE_TYPE.ST_PIC_LINK:
					//图片
					ZSDK.Instance.SharePicToFacebook(s_pPic);
					break;
				default:
					break;
			}
		}
	}

	public void OnClickWeixin()
	{
		DoShare(SHARE_CHANNEL.SC_WEIXIN);
		// Cleared right after the share call, so a second click before the delayed close finds
		// ST_NONE and sends nothing. OnClose is invoked by name.
		InitShareData();
		Invoke("OnClose",0.2f);
	}

	public void OnClickCircle()
	{
		DoShare(SHARE_CHANNEL.SC_FRIEND_CIRCLE);
		InitShareData();
		Invoke("OnClose",0.2f);
	}

	public void OnClickQQ()
	{
		DoShare(SHARE_CHANNEL.SC_QQ);
		InitShareData();
		Invoke("OnClose", 0.2f);
	}

	public void OnClickQQZone()
	{
		DoShare(SHARE_CHANNEL.SC_QQ_ZONE);
		InitShareData();
		Invoke("OnClose", 0.2f);
	}

	public void OnClickFacebookShare()
	{
		DoShare(SHARE_CHANNEL.SC_FACEBOOK);
		InitShareData();
		Invoke("OnClose", 0.2f);
	}
}
