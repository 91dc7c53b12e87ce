/*
 * Keeps the player's card style, table style and five quick-raise buttons (a type and a value
 * each) in memory and mirrors them to PlayerPrefs. Initiate loads every setting, using defaults
 * for missing keys, so it must run before the values are read. The setters write to PlayerPrefs
 * only when the value really changes. Quick-button changes also notify the game form while it is
 * showing; style changes leave that to the caller.
 */
using UnityEngine;
using CfgDef;

public class TableStyleMgr : Singleton<TableStyleMgr> {
	public eumPokerStyle eumCurPokerStyle       {get;private set;}
	public eumTableStyle eumCurTableStyle       {get;private set;}

	/// <summary>
	/// -1 is both the starting value and the PlayerPrefs fallback, so a button that was never set
	/// reads -1 before and after Initiate.
	/// </summary>
	public int iFastBtn1Type = -1;
	public int iFastBtn1Value = -1;
	public int iFastBtn2Type = -1;
	public int iFastBtn2Value = -1;
	public int iFastBtn3Type = -1;
	public int iFastBtn3Value = -1;
	public int iFastBtn4Type = -1;
	public int iFastBtn4Value = -1;
	public int iFastBtn5Type = -1;
	public int iFastBtn5Value = -1;

    public override bool Initiate()
    {
		// These keys are shared with the setters below; renaming one on only one side loses the
		// saved choice.
		eumCurPokerStyle = (eumPokerStyle)PlayerPrefs.GetInt ("SYPoker_PokerStyle", (int)eumPokerStyle.defaultstyle);
		eumCurTableStyle = (eumTableStyle)PlayerPrefs.GetInt ("SYPoker_TableStyle", (int)eumTableStyle.blueStyle);

		iFastBtn1Type = PlayerPrefs.GetInt ("SYAddRaiseCustomSetType_1", -1);
		iFastBtn1Value = PlayerPrefs.GetInt ("SYAddRaiseCustomSetValue_1", -1);

		iFastBtn2Type = PlayerPrefs.GetInt ("SYAddRaiseCustomSetType_2", -1);
		iFastBtn2Value = PlayerPrefs.GetInt ("SYAddRaiseCustomSetValue_2", -1);

		iFastBtn3Type = PlayerPrefs.GetInt ("SYAddRaiseCustomSetType_3", -1);
		iFastBtn3Value = PlayerPrefs.GetInt ("SYAddRaiseCustomSetValue_3", -1);

		iFastBtn4Type = PlayerPrefs.GetInt ("SYAddRaiseCustomSetType_4", -1);
		iFastBtn4Value = PlayerPrefs.GetInt ("SYAddRaiseCustomSetValue_4", -1);

		iFastBtn5Type = PlayerPrefs.GetInt ("SYAddRaiseCustomSetType_5", -1);
		iFastBtn5Value = PlayerPrefs.GetInt ("SYAddRaiseCustomSetValue_5", -1);

		// Ready is set only after all eleven keys are loaded, so readers that wait on it see
		// consistent values.
		Ready = true;
		return true;
    }

	public void SetCurPokerStyle(eumPokerStyle eunStyle) {
		// The comparison skips the PlayerPrefs write when the style is unchanged.
		if (eumCurPokerStyle != eunStyle) {
			eumCurPokerStyle = eunStyle;
			PlayerPrefs.SetInt ("SYPoker_PokerStyle", (int)eunStyle);
		}
	}

	public void SetCurTableStyle(eumTableStyle eunStyle) {
		if (eumCurTableStyle != eunStyle) {
			eumCurTableStyle = eunStyle;
			PlayerPrefs.SetInt ("SYPoker_TableStyle", (int)eunStyle);
		}
	}

	/// <summary>
	/// id picks button 1 to 5. Any other id changes nothing and sends no notification. For example,
	/// (2, 3) when iFastBtn2Type is already 3 also does nothing.
	/// </summary>
	public void ChangeFastBtnValue(int id, int iType) {
		bool bNeedChange = false;
		if (id == 1) {
			if (iFastBtn1Type != iType) {
				iFastBtn1Type = iType;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetType_1", iType);
				bNeedChange = true;
			}
		} else if (id == 2) {
			if (iFastBtn2Type != iType) {
				iFastBtn2Type = iType;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetType_2", iType);
				bNeedChange = true;
			}
		} else if (id == 3) {
			if (iFastBtn3Type != iType) {
				iFastBtn3Type = iType;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetType_3", iType);
				bNeedChange = true;
			}
		}  else if (id == 4) {
			if (iFastBtn4Type != iType) {
				iFastBtn4Type = iType;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetType_4", iType);
				bNeedChange = true;
			}
		}  else if (id == 5) {
			if (iFastBtn5Type != iType) {
				iFastBtn5Type = iType;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetType_5", iType);
				bNeedChange = true;
			}
		}
		// The notification fires at most once per call, and only when a stored value actually
		// changed.
		if (bNeedChange) {
			NoteChangeAdd ();
		}
	}

	/// <summary>
	/// This mirrors ChangeFastBtnValue but updates the value keys, so both methods must use the
	/// same id numbering.
	/// </summary>
	public void ChangeCustomValue(int id, int iValue) {
		bool bNeedChange = false;
		if (id == 1) {
			if (iFastBtn1Value != iValue) {
				iFastBtn1Value = iValue;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetValue_1", iValue);
				bNeedChange = true;
			}
		} else if (id == 2) {
			if (iFastBtn2Value != iValue) {
				iFastBtn2Value = iValue;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetValue_2", iValue);
				bNeedChange = true;
			}
		} else if (id == 3) {
			if (iFastBtn3Value != iValue) {
				iFastBtn3Value = iValue;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetValue_3", iValue);
				bNeedChange = true;
			}
		}  else if (id == 4) {
			if (iFastBtn4Value != iValue) {
				iFastBtn4Value = iValue;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetValue_4", iValue);
				bNeedChange = true;
			}
		}  else if (id == 5) {
			if (iFastBtn5Value != iValue) {
				iFastBtn5Value = iValue;
				PlayerPrefs.SetInt ("SYAddRaiseCustomSetValue_5", iValue);
				bNeedChange = true;
			}
		}
		if (bNeedChange) {
			NoteChangeAdd ();
		}
	}

	/// <summary>
	/// The update is forwarded only to an existing game form that is shown; otherwise only the
	/// stored value changes.
	/// </summary>
	void NoteChangeAdd() {
		UIGame vform = UIFormManager.GetForm<UIGame>();
		if(vform != null && vform.IsShowed()) {
			vform.NoteChangeAdd();
		}
	}
}
