/*
 * Drives up to eight pot displays, each a PlayerRaiseInfo, with slot 0 acting as the main pot.
 * InitPot must run once before any other method, because every method indexes the list it fills;
 * calling it again appends duplicates. UpdateInfo shows one slot per amount and hides the rest,
 * ShowMainPot keeps only slot 0, and CollectAllPots hides slots 1 to 7, optionally flying a chip
 * copy from each visible bet toward slot 0's chip first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PotItem : MonoBehaviour {
	public PlayerRaiseInfo pot1;
	public PlayerRaiseInfo pot2;
	public PlayerRaiseInfo pot3;
	public PlayerRaiseInfo pot4;
	public PlayerRaiseInfo pot5;
	public PlayerRaiseInfo pot6;
	public PlayerRaiseInfo pot7;
	public PlayerRaiseInfo pot8;

	public GameObject goFlayBet;

	List< PlayerRaiseInfo > m_LstPots = new List< PlayerRaiseInfo >();

	public void InitPot() {

		m_LstPots.Add( pot1 );
		m_LstPots.Add( pot2 );
		m_LstPots.Add( pot3 );
		m_LstPots.Add( pot4 );
		m_LstPots.Add( pot5 );
		m_LstPots.Add( pot6 );
		m_LstPots.Add( pot7 );
		m_LstPots.Add( pot8 );
	}

	public void UpdateInfo( List< int > mAllPotInfo ) {
		// Amounts beyond the eighth are ignored; for example, 3 amounts show slots 0 to 2 and hide
		// 3 to 7.
		for( int i=0; i<8;i++) {
			if( i < mAllPotInfo.Count ) {
				m_LstPots[i].gameObject.SetActive(true);
				m_LstPots[i].SetPlayerRaiseInfo( mAllPotInfo[i] );
			} else {
				m_LstPots[i].gameObject.SetActive(false);
			}
		}
	}

	public void ShowMainPot( int inum ) {
		for( int i=0; i<8;i++) {
			if(i == 0) {
				m_LstPots[i].gameObject.SetActive(true);
				m_LstPots[i].SetPlayerRaiseInfo( inum );
			} else {
				m_LstPots[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void CollectAllPots(bool isShowAni) {
        for (int i = 1; i < 8; i++)  //准备不动主池
        {
			if(!isShowAni) {m_LstPots[i].gameObject.SetActive(false);continue;}
            if (m_LstPots[i].gameObject.activeInHierarchy == true && m_LstPots[i].goBet.gameObject.activeInHierarchy == true) {
                GameObject goGolden = GameObject.Instantiate(goFlayBet);
                goGolden.transform.parent = m_LstPots[i].gameObject.transform.parent.transform;
                // The copy sits in the slot's parent space, so the chip's start is the slot
                // position plus its bet object's local position.
                goGolden.transform.localPosition = m_LstPots[i].gameObject.transform.localPosition + m_LstPots[i].goBet.gameObject.transform.localPosition;
                goGolden.transform.localRotation = Quaternion.identity;
                goGolden.transform.localScale = goFlayBet.transform.localScale;
                goGolden.SetActive(true);

                Vector3 targetPos = m_LstPots[0].goBet.transform.localPosition + m_LstPots[0].gameObject.transform.localPosition;
                //对象移动
                UIAnim.PlayChipMove(goGolden, m_LstPots[0].gameObject, targetPos,null,0.3f, false, false, true,0f,false,CfgDef.EnmSoundType.NONE);
            }
            m_LstPots[i].gameObject.SetActive(false);
		}
	}
	
	public void ChangeMainPotInfo( int iNewNum ) {
		m_LstPots[0].SetPlayerRaiseInfo (iNewNum);
	}

    /// <summary>
    /// Returns null for an index outside 0 to the list count, so callers must check.
    /// </summary>
    public PlayerRaiseInfo GetPotsByID(int iNum)
    {
        if (iNum >= 0 && iNum < m_LstPots.Count)
        {
            return m_LstPots[iNum];
        }
        return null;
    }

    public void HidePots(int iPotID)
    {
        if (iPotID >= 0 && iPotID < m_LstPots.Count)
        {
            m_LstPots[iPotID].gameObject.SetActive(false);
        }
    }
}
