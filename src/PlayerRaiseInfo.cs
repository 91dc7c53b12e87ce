/*
 * Shows a bet amount as currency on a label, hiding both the chip object and the label when the
 * amount is zero and showing them otherwise.
 */
using UnityEngine;

public class PlayerRaiseInfo : MonoBehaviour {
	public GameObject goBet;
	public UILabel lbPlayerBetInDeakNum;

	public void SetPlayerRaiseInfo( int mRaiseNum ) {
		lbPlayerBetInDeakNum.text = StringUtility.ToCurrency( mRaiseNum );

		if( mRaiseNum == 0 ) {
			goBet.SetActive( false );
			lbPlayerBetInDeakNum.gameObject.SetActive( false );
		} else {
			goBet.SetActive( true );
			lbPlayerBetInDeakNum.gameObject.SetActive( true );
		}		
	}
}
