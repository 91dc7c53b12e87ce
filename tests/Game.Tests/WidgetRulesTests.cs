/*
 * Checks widget layout and text rules through their visible results: a sizer stacks active
 * children by sprite height and padding, a label helper removes some bracket tags from strings,
 * and a pot strip prefab shows one slot per amount and folds them into the first slot.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WidgetRulesTests : GameTest
    {
        /// <summary>
        /// Adds a child with a sprite of the given height. The starting y is arbitrary, because the
        /// tests expect Reposition to overwrite it.
        /// </summary>
        static Transform Row(Transform parent, string name, int height, float y)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(0, y, 0);
            go.AddComponent<UISprite>().height = height;
            return go.transform;
        }

        [Fact]
        public void SizerStacksChildrenByTheirWidgetBounds()
        {
            GameObject go = new GameObject("sizer");
            UISizer sizer = go.AddComponent<UISizer>();
            sizer.padding = 10;
            Transform a = Row(go.transform, "a", 40, 123);
            Transform hidden = Row(go.transform, "hidden", 500, 0);
            // This child is deactivated, so its 500 height must not shift b. The expected centre
            // for b only holds if the sizer skips it.
            hidden.gameObject.SetActive(false);
            Transform b = Row(go.transform, "b", 30, -7);

            sizer.Reposition();

            // Centre pivots: tops at 0 and -50, so centres at -20 and -65.
            Assert.Equal(-20f, a.localPosition.y);
            Assert.Equal(-65f, b.localPosition.y);
            Assert.Equal(0f, sizer.fVerticalUp);
            // -80 is b's top at -50 minus its height of 30.
            Assert.Equal(-80f, sizer.fVerticalDown);

            // Stacking from the bottom flips the sign of each centre.
            sizer.dir = UISizer.eDirection.bottom;
            sizer.Reposition();
            Assert.Equal(20f, a.localPosition.y);
            Assert.Equal(65f, b.localPosition.y);
        }

        [Fact]
        public void SelectionLabelStripsOnlyNguiMarkup()
        {
            // Opening colour, bold and url tags are removed, while the closing tags [-] and [/b]
            // and the unknown [x] stay.
            Assert.Equal("Red[-] bold[/b] [x] link", StringSelectionLabel.getStringWithInformal("[ff0000]Red[-] [b]bold[/b] [x] [url=a]link"));
            // The non-ASCII tag and uppercase [FF0000] survive, but [12345g] is removed.
            Assert.Equal("[中] [FF0000]a b", StringSelectionLabel.getStringWithInformal("[中] [FF0000]a [12345g]b"));
            // A bracket with no closing bracket is left unchanged.
            Assert.Equal("end[", StringSelectionLabel.getStringWithInformal("end["));
        }
    
        [Fact]
        public void PotStripShowsOneSlotAPotAndCollectsIntoTheMainPot()
        {
            GameObject go = Object.Instantiate(Resources.Load("Prefab/PotItem") as GameObject);
            PotItem pots = go.GetComponent<PotItem>();
            pots.InitPot();

            // The zero amount still takes slot 2 and only hides its bet display. Slot 4 stays off
            // because there are three amounts.
            pots.UpdateInfo(new System.Collections.Generic.List<int> { 1500, 0, 20 });

            // Amounts are shown with thousands separators.
            Assert.Equal("1,500", pots.pot1.lbPlayerBetInDeakNum.text);
            Assert.False(pots.pot2.goBet.activeSelf);
            Assert.True(pots.pot3.gameObject.activeSelf);
            Assert.False(pots.pot4.gameObject.activeSelf);
            Assert.Null(pots.GetPotsByID(8));

            // After collecting, the first slot stays visible and the third is hidden.
            pots.CollectAllPots(false);
            Assert.True(pots.pot1.gameObject.activeSelf);
            Assert.False(pots.pot3.gameObject.activeSelf);
        }
    }
}
