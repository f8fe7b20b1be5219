/*
 * Persistent singleton that holds config and progress data and stores both in one binary file.
 * Config is written from byte 0 and the parameters from byte 256. Awake keeps the first instance
 * across scenes and destroys duplicates. If no file exists it writes defaults through InitData,
 * then loads. Load replaces both objects with fresh ones before reading.
 */
using UnityEngine;
using System.IO;
using System;

//******************************************************************
//セーブマネージャ
//******************************************************************
public class SaveManager : Singleton<SaveManager>
{
	// エディタで作成用のパラメータ(自由に使って良い)
	[ButtonAttribute("Save", "セーブ")]
	public int SaveButton = 0;

	[ButtonAttribute("Load", "ロード")]
	public int LoadButton = 0;

	[ButtonAttribute("InitData", "リセット")]
	public int ResetButton = 0;

	[Serializable]
	public class ConfigData {
		public long Version;

		public bool IsSound   = true;

		public  int VideoInterval = Define.VIDEO_INTERVAL;

		//アプリレビュー
		public bool IsReview;
		public int  ReviewInterval;

		public int  TutorialNo;

		public ConfigData(){
		}

		/// <summary>
		/// The write order here differs from the field order. Load must read the same order:
		/// TutorialNo comes before VideoInterval. This writes 22 bytes (8+1+1+4+4+4).
		/// </summary>
		public void Save(BinaryWriter w)
		{
			w.Write(Version);
			w.Write(IsSound);
			w.Write(IsReview);
			w.Write(TutorialNo);

			w.Write(VideoInterval);

			w.Write(ReviewInterval);
		}
		
		public void Load(BinaryReader r)		{
			Version = r.ReadInt64();
			IsSound = r.ReadBoolean();
			IsReview = r.ReadBoolean();
			TutorialNo = r.ReadInt32();

			VideoInterval = r.ReadInt32();

			ReviewInterval = r.ReadInt32();
		}
	}

	[Serializable]
	public class Parameter {
		public int  PlayNum;
		/// <summary>
		/// Stored as strings; BinaryWriter writes them with a length prefix.
		/// </summary>
		public string TotalPoint;
		public string Point;

		public int BallSize;
		public int BallPower;
		public int BallNum;
		public int BallSpeed;
		public int BallGrowth;

		public int StageLevel;

		public int StageProgress;

		public Parameter(){
		}
		
		/// <summary>
		/// The order must match Parameter.Load exactly.
		/// </summary>
		public void Save(BinaryWriter w)
		{
			w.Write(PlayNum);
			w.Write(TotalPoint);
			w.Write(Point);

			w.Write(BallSize);
			w.Write(BallPower);
			w.Write(BallNum);
			w.Write(BallSpeed);
			w.Write(BallGrowth);

			w.Write(StageLevel);

			w.Write(StageProgress);
		}

		public void Load(BinaryReader r)
		{
			PlayNum = r.ReadInt32();
			TotalPoint = r.ReadString();
			Point = r.ReadString();

			BallSize = r.ReadInt32();
			BallPower = r.ReadInt32();
			BallNum = r.ReadInt32();
			BallSpeed = r.ReadInt32();
			BallGrowth = r.ReadInt32();

			StageLevel = r.ReadInt32();

			StageProgress = r.ReadInt32();
		}
	}

	/// <summary>
	/// Copied into Config.Version by InitData.
	/// </summary>
	private static long _Version = 1;

	public ConfigData Config;
	public Parameter Param = new Parameter();

	/// <summary>
	/// Byte offset where Parameter data starts, so ConfigData's output must stay under 256 bytes.
	/// </summary>
	static readonly int CONFIG_SIZE = 256;

	void Awake()
	{
		// シーン間で共有させる
		if( this != Instance ){
			// Duplicates are destroyed so only the first instance survives scene loads.
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);

		//セーブファイルがなければ初期化して新規生成
		if(File.Exists(Define.SAVE_FILE) == false){
			InitData();
		}
		// Runs after InitData, so a freshly written default file is read straight back.
		Load ();
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Save()
	{
		// After the config, Seek jumps to byte 256, leaving a gap between the end of the config
		// and the parameters.
		using (FileStream fs = new FileStream(Define.SAVE_FILE, FileMode.OpenOrCreate, FileAccess.Write))
		using (BinaryWriter bw = new BinaryWriter(fs)) {
			//configファイルの保存
			int offset = 0;
			Config.Save(bw);
			offset += CONFIG_SIZE;
			//**********************STATUS
			bw.Seek(offset, SeekOrigin.Begin);
			Param.Save(bw);
		}
	}

	public void Load() {
		// Both objects are rebuilt before reading, so Config and Param point to new instances
		// afterwards.
		Reset();

		// FileMode.Open throws if the file is missing; Awake creates it first.
		using (FileStream fs = new FileStream(Define.SAVE_FILE, FileMode.Open, FileAccess.Read))
		using (BinaryReader br = new BinaryReader(fs))
		{
			int offset = 0;
			Config.Load(br);
			offset += CONFIG_SIZE;
			//**********************STATUS
			fs.Seek(offset, SeekOrigin.Begin);
			Param.Load(br);
		}
	}

	private void Reset()
	{
		Config = new ConfigData();
		Param = new Parameter();
	}

	public void InitData()
	{
		//save
		Reset();
		Config.Version = _Version;
		Config.IsSound = true;
		Config.VideoInterval = Define.VIDEO_INTERVAL;
		Config.ReviewInterval = 0;

		Param.PlayNum = 0;
		Param.TotalPoint = "0";
		Param.Point   = "0";
		// Every ball level starts at 1, while stage level and progress start at 0.
		Param.BallSize = Param.BallPower = Param.BallNum = Param.BallSpeed = Param.BallGrowth = 1;
		Param.StageLevel = Param.StageProgress = 0;
		// Writes the defaults to disk immediately.
		Save();
	}
}
