/*
 * Versioned table of per-stage settings stored as a ScriptableObject, where each Csv row holds one
 * stage's ball, goal and block values.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageAsset : ScriptableObject
{
    public static readonly int VERSION = 1;

    [System.Serializable]
    public class Csv
    {
        public int BallNum = 0;          //ボールの数
        public float BallSpeed = 0f;     //ボールの速度

        public int GoalType = 0;         //ゴールの種類
        public int GoalWidth = 0;        //ゴールの幅
        public int GoalVanishSec = 0;    //ゴールが消えるタイミング(秒)
        public float GoalVanishingSec = 0f;  //ゴールが消えたときに見える時間(秒)

        public int HoleNum = 0;          //ブロックの数
        public int HoleSize = 0;         //ブロックの大きさ
    }

    //ステージ情報テーブル
    [System.Serializable]
    public class Asset
    {
        /// <summary>
        /// Set to VERSION (1) when an Asset is constructed; Unity's serializer replaces it with the
        /// stored value on load.
        /// </summary>
        public int Version = StageAsset.VERSION;
        /// <summary>
        /// One Csv row per stage; the list starts empty.
        /// </summary>
        public List<Csv> Stage = new List<Csv>();
    }
    public Asset Data = new Asset();
}
