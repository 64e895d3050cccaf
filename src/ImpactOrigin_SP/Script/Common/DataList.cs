/*
 * Lookup tables for parts, enemies, encounters and stages, each a singleton over a public data
 * array. On Initialize, each table builds a Hashtable once that maps an entry's id to its index in
 * that array, so a lookup by id is one hash probe instead of a scan. The encounter table also
 * hands each encounter its enemy ids paired with ratios. The id lookups throw on an unknown id,
 * while the select methods scan the array and return null instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////
//	　パーツデータリスト   //
///////////////////////////

//ArmPartsDataList
public class ArmPartsDataList : EL_Singleton<ArmPartsDataList>, InterfacePartsList{
	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;

	public ArmPartsData[] dataArray;
	protected List<ArmPartsData> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<ArmPartsData>();
		this.initIdArrayPosHash();
	}
	
	/// <summary>
	/// The null check makes the build run once, so later calls keep the first map even if dataArray
	/// has changed. A duplicate id makes Hashtable.Add throw ArgumentException, so ids in dataArray
	/// must be unique.
	/// </summary>
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				this.idArrayPosHash.Add(this.dataArray[i].id, i);
			}
		}
	}
	
	/// <summary>
	/// Returns the live map rather than a copy, so a caller that modifies it changes every later
	/// lookup.
	/// </summary>
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	public ArmPartsData getParts(string parts_id){
		// For an unknown id the indexer returns null, and the unboxing cast then throws
		// NullReferenceException.
		int pos = (int)this.idArrayPosHash[parts_id];
		return this.dataArray[pos];
	}
}
//BodyPartsDataList
public class BodyPartsDataList : EL_Singleton<BodyPartsDataList>, InterfacePartsList{

	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;

	public BodyPartsData[] dataArray;
	protected List<BodyPartsData> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<BodyPartsData>();
		this.initIdArrayPosHash();
	}
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				this.idArrayPosHash.Add(this.dataArray[i].id, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	public BodyPartsData getParts(string parts_id){
		int pos = (int)this.idArrayPosHash[parts_id];
		return this.dataArray[pos];
	}
}
//EnemyDataList
//敵
public class EnemyDataList : EL_Singleton<EnemyDataList>, InterfacePartsList{
	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;
	
	public EnemyData[] dataArray;
	protected List<EnemyData> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<EnemyData>();
		this.initIdArrayPosHash();
	}
	
	/// <summary>
	/// Linear scan by id that returns null when nothing matches, unlike getEnemyDataById, which
	/// throws.
	/// </summary>
	public EnemyData selectData(string id) {
		for(int i=0;i<dataArray.Length;i++) {
			EnemyData tData=dataArray[i];
			if(tData.id==id) {
				return tData;
			}
		}
		return null;
	}
	
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				this.idArrayPosHash.Add(this.dataArray[i].id, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	/// <summary>
	/// Hash lookup that fails on an unknown id in the same way as the parts lookups.
	/// </summary>
	public EnemyData getEnemyDataById(string id){
		int pos = (int)this.idArrayPosHash[id];
		return this.dataArray[pos];
	}
}

//敵の遭遇比率データリスト
public class EnemyEncounterList : EL_Singleton<EnemyEncounterList>{
	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;
	
	public EnemyEncounter[] dataArray;
	protected List<EnemyEncounter> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<EnemyEncounter>();
		this.initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				EnemyEncounter tData=this.dataArray[i];
				this.idArrayPosHash.Add(tData.id, i);
				//一つの敵遭遇データに一つの敵が登場するかもしれないので、こちらでも登録しておく
				for(int j=0,j_end=tData.enemyIdArray.Length;j<j_end;j++) {
					tData.storeKeyValue(tData.enemyIdArray[j],tData.ratioArray[j]);
				}
			}
		}
	}
	
	/// <summary>
	/// Scan that returns null for an unknown encounter id instead of throwing.
	/// </summary>
	public EnemyEncounter selectEnemyEncounter(string encounterId) {
		for(int i=0;i<dataArray.Length;i++) {
			if(dataArray[i].id == encounterId) {
				return dataArray[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The map's keys are encounter ids (tData.id), so the argument must be an encounter id for the
	/// lookup to succeed.
	/// </summary>
	public EnemyEncounter getEnemyEncounterById(string enemyId) {
		int pos = (int)this.idArrayPosHash[enemyId];
		return this.dataArray[pos];
	}	
}


//HeadPartsDataList
public class HeadPartsDataList : EL_Singleton<HeadPartsDataList>, InterfacePartsList{
	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;
	
	public HeadPartsData[] dataArray;
	protected List<HeadPartsData> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<HeadPartsData>();
		this.initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				this.idArrayPosHash.Add(this.dataArray[i].id, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	public HeadPartsData getParts(string parts_id){
		int pos = (int)this.idArrayPosHash[parts_id];
		return this.dataArray[pos];
	}
}
//LegPartsDataList
public class LegPartsDataList : EL_Singleton<LegPartsDataList>, InterfacePartsList{
	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;
	
	public LegPartsData[] dataArray;
	protected List<LegPartsData> dataList;
	public int length = 1;
	
	protected override void Initialize(){
		this.dataList = new List<LegPartsData>();
		this.initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.dataArray.Length;i++) {
				this.idArrayPosHash.Add(this.dataArray[i].id, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	/// <summary>
	/// Throws for an unknown id, as the getParts methods of the other lists do.
	/// </summary>
	public LegPartsData getParts(string parts_id){
		int pos = (int)this.idArrayPosHash[parts_id];
		return this.dataArray[pos];
	}
}
//StageDataList
public class StageDataList : EL_Singleton<StageDataList>, InterfacePartsList{
	
	public const int MISSIONNUM_PER_PAGE = 10;

	//検索用のハッシュテーブル
	private Hashtable idArrayPosHash;
	public StageData[] stageArray;
	
	protected List<StageData> stageList;
	
	protected override void Initialize(){
		this.stageList = new List<StageData>();
		this.initIdArrayPosHash();
	}
	
	public int getTotalStageNum() {
		return this.stageArray.Length;
	}
	
	public void initIdArrayPosHash() {
		if(this.idArrayPosHash==null) {
			this.idArrayPosHash = new Hashtable();
			for(int i=0;i<this.stageArray.Length;i++) {
				// Stages are keyed by stage_id rather than id, so each stage_id must be unique.
				this.idArrayPosHash.Add(this.stageArray[i].stage_id, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash() {
		return this.idArrayPosHash;
	}
	
	/// <summary>
	/// Returns the array index rather than the StageData, so callers index stageArray with it. An
	/// unknown stageId throws as in the other lookups.
	/// </summary>
	public int getStagePos(string stageId) {
		int pos = (int)this.idArrayPosHash[stageId];
		return pos;
	}
}
