/*
 * Drives a settings panel where toggles choose one of three card styles and one of two table
 * styles. SetUIInfo copies the current choices from TableStyleMgr into the toggles, then runs the
 * change handlers. Those handlers highlight the chosen label and, for tables, swap button tints,
 * logos and textures on both the horizontal and vertical layouts. Nothing is saved until
 * OnClickSureAndSave. That method writes the choices to TableStyleMgr, tells a visible game form
 * to restyle, and closes the UIGameSet form.
 */
using UnityEngine;

public class Tableset : MonoBehaviour {
	public UIToggle tgPoker1;
	public UIToggle tgPoker2;
	public UIToggle tgPoker3;

	public UIToggle tgTable1;
	public UIToggle tgTable2;

	public UILabel lbPoker1;
	public UILabel lbPoler2;
	public UILabel lbPoler3;

	public UILabel lbTable1;
	public UILabel lbTable2;

	// horizontal
	public UISprite spHBtn1;
	public UISprite spHBtn2;
	public UISprite spHBtn3;
	public UISprite spHLogo;
	public UITexture txHTable;

	// vertical
	public UISprite spVBtn1;
	public UISprite spVBtn2;
	public UISprite spVBtn3;
	public UISprite spVLogo;
	public UITexture txVBg;
	public UISprite spVHand;

	/// <summary>
	/// These are the table-button tints for each style. Components are in Unity's 0–1 range, and
	/// the three-argument Color constructor sets alpha to 1.
	/// </summary>
	Color mColorBlueStyle = new Color(0.3254902f, 0.7490196f, 0.8862745f);
	Color mColorGreenStyle = new Color(0.17254902f, 0.5803922f, 0.5568628f);

	/// <summary>
	/// Label colors for the selected option and for the unselected ones.
	/// </summary>
	Color mColorChoose = new Color (1, 0.8627451f, 0.40392157f);
	Color mColorNot = new Color (0.41960785f, 0.54509807f, 0.69803923f);

	/// <summary>
	/// A stored style matching none of these branches leaves the toggles and colors as they are.
	/// </summary>
	public void SetUIInfo() {
		if (Singleton<TableStyleMgr> .Instance.eumCurPokerStyle == CfgDef.eumPokerStyle.defaultstyle) {
			tgPoker1.value = true;
			// Running the handler here recolors the labels directly instead of relying on the
			// toggle to do it.
			OnChangePokerStyle ();
		} else if (Singleton<TableStyleMgr> .Instance.eumCurPokerStyle == CfgDef.eumPokerStyle.ColorStyle1) {
			tgPoker2.value = true;
			OnChangePokerStyle ();
		} else if (Singleton<TableStyleMgr> .Instance.eumCurPokerStyle == CfgDef.eumPokerStyle.ColorStyle2) {
			tgPoker3.value = true;
			OnChangePokerStyle ();
		}

		if (Singleton<TableStyleMgr> .Instance.eumCurTableStyle == CfgDef.eumTableStyle.blueStyle) {
			tgTable1.value = true;
			OnChangeTableStyle ();
		} else if (Singleton<TableStyleMgr> .Instance.eumCurTableStyle == CfgDef.eumTableStyle.greenStyle) {
			tgTable2.value = true;
			OnChangeTableStyle ();
		}
	}

	/// <summary>
	/// The first toggle found on wins. If none is on, the label colors are left unchanged.
	/// </summary>
	public void OnChangePokerStyle() {
		if (tgPoker1.value) {
			lbPoker1.color = mColorChoose;
			lbPoler2.color = mColorNot;
			lbPoler3.color = mColorNot;
		} else if(tgPoker2.value) {
			lbPoker1.color = mColorNot;
			lbPoler2.color = mColorChoose;
			lbPoler3.color = mColorNot;
		} else if(tgPoker3.value) {
			lbPoker1.color = mColorNot;
			lbPoler2.color = mColorNot;
			lbPoler3.color = mColorChoose;
		}
	}

	public void OnChangeTableStyle() {
		if (tgTable1.value) {
			spHBtn1.color = mColorBlueStyle;
			spHBtn2.color = mColorBlueStyle;
			spHBtn3.color = mColorBlueStyle;

			spVBtn1.color = mColorBlueStyle;
			spVBtn2.color = mColorBlueStyle;
			spVBtn3.color = mColorBlueStyle;

			spHLogo.spriteName = "logo_table_1";
			// Any LanguageID other than 1 gets the "e_" variant, so "logo_table_1" becomes
			// "e_logo_table_1".
			if (LoginMgr.LanguageID != 1) {
				spHLogo.spriteName = "e_" + spHLogo.spriteName;
			}
			spVLogo.spriteName = "logo_table_1";
			if (LoginMgr.LanguageID != 1) {
				spVLogo.spriteName = "e_" + spVLogo.spriteName;
			}
			// The textures are looked up by name through TextureUtility.GetGameRes, so these names
			// must match the game resources.
			txHTable.mainTexture = TextureUtility.GetGameRes("ui_game_table");
			txVBg.mainTexture = TextureUtility.GetGameRes("bg_v");
			spVHand.spriteName = "table_side_v";

			lbTable1.color = mColorChoose;
			lbTable2.color = mColorNot;
		} else if(tgTable2.value) {
			spHBtn1.color = mColorGreenStyle;
			spHBtn2.color = mColorGreenStyle;
			spHBtn3.color = mColorGreenStyle;

			spVBtn1.color = mColorGreenStyle;
			spVBtn2.color = mColorGreenStyle;
			spVBtn3.color = mColorGreenStyle;

			// The green branch mirrors the blue one; each asset set must stay complete for both
			// layouts.
			spHLogo.spriteName = "logo_table_green";
			if (LoginMgr.LanguageID != 1) {
				spHLogo.spriteName = "e_" + spHLogo.spriteName;
			}
			spVLogo.spriteName = "logo_table_green";
			if (LoginMgr.LanguageID != 1) {
				spVLogo.spriteName = "e_" + spVLogo.spriteName;
			}
			txHTable.mainTexture = TextureUtility.GetGameRes("ui_game_greentable");
			txVBg.mainTexture = TextureUtility.GetGameRes("bg_v_green");
			spVHand.spriteName = "table_side_v_green";

			lbTable2.color = mColorChoose;
			lbTable1.color = mColorNot;
		}
	}

	/// <summary>
	/// Both styles are stored before the game form is notified, so OnStyleChange reads the new
	/// values.
	/// </summary>
	public void OnClickSureAndSave() {
		if (tgPoker1.value) {
			Singleton<TableStyleMgr> .Instance.SetCurPokerStyle (CfgDef.eumPokerStyle.defaultstyle);
		} else if (tgPoker2.value) {
			Singleton<TableStyleMgr> .Instance.SetCurPokerStyle (CfgDef.eumPokerStyle.ColorStyle1);
		} else if (tgPoker3.value) {
			Singleton<TableStyleMgr> .Instance.SetCurPokerStyle (CfgDef.eumPokerStyle.ColorStyle2);
		} 

		if (tgTable1.value) {
			Singleton<TableStyleMgr> .Instance.SetCurTableStyle (CfgDef.eumTableStyle.blueStyle);
		} else if (tgTable2.value) {
			Singleton<TableStyleMgr> .Instance.SetCurTableStyle (CfgDef.eumTableStyle.greenStyle);
		}

		UIGame vform = UIFormManager.GetForm<UIGame>();
		if(vform != null && vform.IsShowed()) {
			vform.OnStyleChange();
		}

		// The form closes right after saving, with no step to revert the change.
		UIFormManager.CloseForm<UIGameSet>();
	}
}
