/*
 * One seat position row for a given table size and screen orientation.
 */
using UnityEngine;

namespace CfgDef
{
    // 座位坐标（RoomCoordinates.json）：m_RoomNum 人桌的第 m_Idx 个位置（m_RoomNum 号为自己，在下方）
    public class CFG_PlayerLocation
    {
        public int m_RoomNum;
        public int m_Idx;
        public bool m_bVertical;    // 竖屏
        public float m_X;
        public float m_Y;

        /// <summary>
        /// Builds a new vector from m_X and m_Y on every read, with z always 0.
        /// </summary>
        public Vector3 m_PlayerInfo
        {
            get { return new Vector3(m_X, m_Y, 0f); }
        }
    }
}
