/*
 * Builds a character from a base body model plus one model per dress item, all loaded through the
 * ResourceLoader singleton, and then assembles them once every load has finished. Awake picks what
 * to load from the parent's name, the object's name and awakeLoadMode. The base model's callback
 * links its bones for the eye, animator and bust components and makes a face copy that lip sync
 * and kAnimator2 drive. Each dress model's callback adds an inactive instance to modelList. Update
 * polls loadZeroSetting, which sorts, activates and attaches the models only after the
 * pending-load counter is back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Kotodama;
using System.Diagnostics;


// even if the model has no lipsync, you must attach and use this script.
// this script is system program.
[RequireComponent ( typeof(KotodamaLipsync) )]
[RequireComponent ( typeof( KotodamaModelEx ) )]
[RequireComponent ( typeof( KotodamaAnimator ) )]
[RequireComponent ( typeof( KotodamaEye ) )]
[RequireComponent ( typeof( KotodamaExMotion ) )]

public class KotodamaModel : MonoBehaviour {

	public enum AwakeLoadMode{
		Auto,
		User,
		Enemy,
		Adv

	};

	/// <summary>
	/// Each value doubles as an index into the bone path table in ModelBornListLink, so the order
	/// of these members must match that table's order.
	/// </summary>
	public enum ModelBornList
	{
		Base = 0,
		EyeL,
		EyeR,
		Head,
		Bust,
		Waist,
		Hand_R,
		Hand_L,
		Calf_R,
		Calf_L,
		Footsteps,
	};
	public enum LoadMode
	{
		Base,
		Normal,
		Async
	};
	private const string BASE_MODEL_NAME = "base";

	private GameObject baseModel;

	private DressSet initDressSet;

	/// <summary>
	/// Filled by BaseModelLoad. Dictionary.Add throws on a repeated key, so running BaseModelLoad
	/// twice on one instance throws.
	/// </summary>
	private Dictionary<ModelBornList,GameObject> bodyBornList = new Dictionary<ModelBornList, GameObject>();
	private Dictionary<ModelBornList,GameObject> copyBornList = new Dictionary<ModelBornList, GameObject>();

	private KotodamaAnimator kAnimator;
	private KotodamaAnimator2 kAnimator2;

	private GameObject copyModel;
	private KotodamaEye kEye;
	private KotodamaLipsync kLip;
	private KotodamaModelEx kModelEx;

	/// <summary>
	/// Holds the inactive dress instances created by LoadFinishDelegate until loadZeroSetting sorts
	/// and attaches them. ResetDress destroys and clears them.
	/// </summary>
	private List<GameObject> modelList = new List<GameObject>();

	/// <summary>
	/// Attach order used by loadZeroSetting. A model whose category is not listed here is dropped
	/// from modelList when sorting.
	/// </summary>
	private List<DressBase.DressCategory> ModelSortList = new List<DressBase.DressCategory>();

	/// <summary>
	/// Rebuilt from all KotodamaSpringCollider components under this object each time
	/// loadZeroSetting finishes.
	/// </summary>
	public List<KotodamaSpringCollider> colliderComponentList = new List<KotodamaSpringCollider> ();

	public int BaseSeiyuModelNo;

	[HideInInspector]
	public AwakeLoadMode awakeLoadMode;

	/// <summary>
	/// Base maps to base_obj itself. Every other value looks up its path by enum index, for example
	/// Head (3) uses the path ending in bone_Head. A path that FindChild cannot resolve makes
	/// .gameObject throw.
	/// </summary>
	private void ModelBornListLink(Dictionary<ModelBornList,GameObject> dict,ModelBornList m_born,GameObject base_obj){
		string[] bone_get = {
			"root",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_L",					//EyeL
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_R",					//EyeR
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head",					//Head
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Bust",								//Bust
			"root",

			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R",	//Hand_R
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L",	//Hand_L
			"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R",						//Calf_R
			"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L",						//Calf_L
			"root/bone_ Footsteps",						//Footsteps
		};
		if(m_born == ModelBornList.Base){
			dict.Add(m_born,base_obj);
		}else{
			dict.Add(m_born,base_obj.transform.FindChild(bone_get[(int)m_born]).gameObject);
		}
	}
	/// <summary>
	/// The indexer throws KeyNotFoundException until the base model has finished loading and
	/// BaseModelLoad has run.
	/// </summary>
	public GameObject GetModelBornListLink(ModelBornList m_born){
		return bodyBornList[m_born];
	}
	private bool changeDressSet;
	private bool ChangeDressSet{
		set{
			changeDressSet = value;
		}
		get{ return changeDressSet; }
	}
	/// <summary>
	/// Counts Update calls while changeDressSet is set, so the flag stays true for two frames
	/// before Update clears it.
	/// </summary>
	private int changeWait;
	private bool isStart;
	public bool IsStart{
		get{ return isStart; }
	}

	public GameObject effectObj;
	public Animator effectAnimatorComponent;



	/// <summary>
	/// transform.parent is dereferenced before anything else, so the object must have a parent.
	/// With Auto mode and a parent not named "Adv", nothing is loaded here.
	/// </summary>
	private void Awake()
	{
		kAnimator = GetComponent<KotodamaAnimator>();
		kAnimator2 = GetComponent<KotodamaAnimator2>();
		if(!kAnimator2){
			kAnimator2 = gameObject.AddComponent<KotodamaAnimator2>();
		}

		kEye = GetComponent<KotodamaEye>();
		kLip = GetComponent<KotodamaLipsync>();
		kModelEx = GetComponent<KotodamaModelEx>();

		ModelSortList.Add( DressBase.DressCategory.Body );
		ModelSortList.Add( DressBase.DressCategory.Hair );
		ModelSortList.Add( DressBase.DressCategory.Shoes );
		ModelSortList.Add( DressBase.DressCategory.Hand );
		ModelSortList.Add( DressBase.DressCategory.AccessoriesHead );
		ModelSortList.Add( DressBase.DressCategory.AccessoriesFace );
		ModelSortList.Add( DressBase.DressCategory.AccessoriesBody );
		ModelSortList.Add( DressBase.DressCategory.AccessoriesHand );
		ModelSortList.Add( DressBase.DressCategory.AccessoriesFoot );

		// Under debugView only the bare base model is loaded. An object name other than Chara01 to
		// Chara03 keeps the BaseSeiyuModelNo set in the inspector.
		if (transform.parent.name.CompareTo ("debugView") == 0) {
			//デバッグビューの場合はデバッグ用コードを実行
			if(transform.name.CompareTo("Chara01") == 0){
				BaseSeiyuModelNo = 1;
			}else if(transform.name.CompareTo("Chara02") == 0){
				BaseSeiyuModelNo = 2;
			}else if(transform.name.CompareTo("Chara03") == 0){
				BaseSeiyuModelNo = 3;
			}
			ModelLoad(Dress.BaseModelFileName(BaseSeiyuModelNo), LoadMode.Base);
		} else {
			if (awakeLoadMode == AwakeLoadMode.User) {
				UserModelLoad (KotodamaCommon.myStatus);
			} else if(awakeLoadMode == AwakeLoadMode.Enemy){
				UserModelLoad (KotodamaCommon.enemyStatus);
			}else if(awakeLoadMode == AwakeLoadMode.Adv){
				int dress_owner = 1;
				if(transform.name.CompareTo("Chara01") == 0){
					dress_owner = 1;
				}else if(transform.name.CompareTo("Chara02") == 0){
					dress_owner = 2;
				}else if(transform.name.CompareTo("Chara03") == 0){
					dress_owner = 3;
				}

				// Names other than Chara01 to Chara03 fall back to owner 1.
				UserCharactorModelLoad(dress_owner);
			} else if (transform.parent.name.CompareTo ("Adv") == 0) {
				//'Adv'の時はアドベンチャー
				//アドベンチャーなのでベースのスキンはユーザー、ドレスはその味方キャラのドレスを初期セット
				int u_seiyu = 0;
				// u_seiyu stays 0 and create stays false when GameMain does not exist, so the
				// seiyu path below is taken for every character.
				bool create = false;
				if (SingletonMonoBehaviour<GameMain>.IsObj != null) {
					u_seiyu = KotodamaDataManager.u_chara.charaId;
					//new char or new user
					if (SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_user) ||
					    SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_character) ||
					    SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.adv)) {
						create = true;
					}

				}
				if (transform.name.CompareTo ("Chara01") == 0) {
					BaseSeiyuModelNo = 1;
				} else if (transform.name.CompareTo ("Chara02") == 0) {
					BaseSeiyuModelNo = 2;
				} else if (transform.name.CompareTo ("Chara03") == 0) {
					BaseSeiyuModelNo = 3;
				}
				// Example: user character id 2 shown as Chara02 outside the creation or adv scenes
				// loads the user's own status. Any other case loads the seiyu data for this slot.
				if (u_seiyu == BaseSeiyuModelNo && create == false) {
					//キャラがユーザーで、キャラ作成シーンでないなら通常通りユーザーを表示
					UserModelLoad (KotodamaCommon.myStatus);
				} else {
					//以下は敵、もしくは主人公の場合
					//seiyuのドレスを初期データにして表示
					SeiyuModelLoad(SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id(BaseSeiyuModelNo));
				}
			} 
		}



	}
	/// <summary>
	/// Runs from the base load callback while base_obj is still inactive. It configures the body
	/// animator, eyes and bust spring first, then builds the face copy.
	/// </summary>
	private void BaseModelLoad(GameObject base_obj){
		foreach(ModelBornList m in Enum.GetValues(typeof(ModelBornList))){
			ModelBornListLink(bodyBornList,m,base_obj);
		}

		kAnimator.SetAnimator(	base_obj.transform.GetComponent<Animator>(),KotodamaCommon.BaseAnimationNameBody(BaseSeiyuModelNo));

		kEye.HeadObj = GetModelBornListLink(ModelBornList.Head);
		kEye.LeftEyeObj =  GetModelBornListLink(ModelBornList.EyeL);
		kEye.RightEyeObj = GetModelBornListLink(ModelBornList.EyeR);

		GameObject tmp = GetModelBornListLink(ModelBornList.Bust);
		// Model numbers other than 1, 2 and 3 keep LateUpdateTrans's default limits.
		LateUpdateTrans lu_trans = tmp.AddComponent<LateUpdateTrans>();
		///Bustの場合
		switch(BaseSeiyuModelNo){
			case 1:
				lu_trans.limitPos = new Vector3(0.22f,0.025f,0.175f);
				lu_trans.limitAng = new Vector3(7.5f,0.0f,5.0f);
				lu_trans.springRate=-0.65f;
				lu_trans.delay_max = 6;
				lu_trans.delayLimit = new Vector3(0.2f , 0.2f , 0.0125f );
				break;
			case 2:
				lu_trans.limitPos = new Vector3(0.15f,0.0125f,0.1f);
				lu_trans.limitAng = new Vector3(5.0f,0.0f,5.0f);
				lu_trans.springRate=-0.5f;
				lu_trans.delay_max = 6;
				lu_trans.delayLimit = new Vector3(0.1f , 0.1f , 0.01f );
				break;
			case 3:
				lu_trans.limitPos = new Vector3(0.35f,0.05f,0.35f);
				lu_trans.limitAng = new Vector3(10.0f,0.0f,10.0f);
				lu_trans.springRate=-0.8f;
				lu_trans.delay_max = 10;
				lu_trans.delayLimit = new Vector3(0.25f , 0.25f , 0.05f );
				break;
		}

		//口とLiqSyncやまばたきをコピー用ボディに移す
		kLip.animatorComponent = base_obj.transform.GetComponent<Animator>();

		// Instantiate copies the inactive state of base_obj, which is why the copy is activated
		// explicitly below.
		copyModel		= ((GameObject)Instantiate(base_obj));
		copyModel.name = "base_copy";
		KotodamaCommon.SetParent(copyModel,transform);

		copyModel.SetActive(true);

		// The copy loses all spring bones, spring managers and spring colliders, and every
		// GameObject carrying a SphereCollider, so only the base body simulates springs.
		KotodamaSpringManager[] LvSpringManagers = copyModel.transform.GetComponentsInChildren<KotodamaSpringManager>();
		KotodamaSpringBone[] LvSpringManagers2 = copyModel.transform.GetComponentsInChildren<KotodamaSpringBone>();
		KotodamaSpringCollider[] LvSpringManagers3 = copyModel.transform.GetComponentsInChildren<KotodamaSpringCollider>();
		SphereCollider[] sphere_collider = copyModel.transform.GetComponentsInChildren<SphereCollider>();
		foreach(KotodamaSpringManager LvSpringManager in LvSpringManagers){
			Destroy(LvSpringManager);
		}
		foreach(KotodamaSpringBone LvSpringManager in LvSpringManagers2){
			Destroy(LvSpringManager);
		}
		foreach(KotodamaSpringCollider LvSpringManager in LvSpringManagers3){
			Destroy(LvSpringManager);
		}
		foreach(SphereCollider LvSpringManager in sphere_collider){
			Destroy(LvSpringManager.gameObject);
		}

		kAnimator2.SetAnimator(copyModel.transform.GetComponent<Animator>(),KotodamaCommon.BaseAnimationNameFace(BaseSeiyuModelNo));

		kAnimator2.FaceTransformCopy(base_obj,copyModel);

		foreach(ModelBornList m in Enum.GetValues(typeof(ModelBornList))){
			ModelBornListLink(copyBornList,m,base_obj);
		}
		// This replaces the base animator assigned above, so lip sync ends up driving the copy's
		// animator.
		kLip.animatorComponent = copyModel.transform.GetComponent<Animator>();

		if(effectObj){
			effectAnimatorComponent = effectObj.GetComponent<Animator>();
		}
	}

	private void UserModelLoad(UserStatus u_status)
	{
		if (u_status.GetSeiyu() == null) {
			Debug.Log ("u_status.GetSeiyu == null=");
		} else {
			Debug.Log ("name=" + u_status.GetSeiyu ().Name);
		}
		SeiyuModelLoad (u_status.GetSeiyu ());
	}

	private void SeiyuModelLoad(Seiyu seiyu)
	{
		Debug.Log ("------SeiyuModelLoad----------name=" + seiyu.Name + "/modelCharaId=" +seiyu.ModelCharaId);

		BaseSeiyuModelNo = seiyu.ModelCharaId;
		ModelLoad(Dress.BaseModelFileName(BaseSeiyuModelNo),LoadMode.Base);

		DressSetLoad (seiyu.MyDressSet,LoadMode.Normal);

		kAnimator.playInitMotion();
		kAnimator2.playInitMotion();
	}


	/// <summary>
	/// ADVで主人公自身の衣装の読み込みに使用
	/// </summary>
	/// <param name="chara_no">Chara no.</param>
	private void UserCharactorModelLoad(int chara_no)
	{
		Debug.Log ("------UserCharactorModelLoad----------/modelCharaId=" +chara_no);

		BaseSeiyuModelNo = chara_no;

		ModelLoad(Dress.BaseModelFileName(BaseSeiyuModelNo),LoadMode.Base);

		DressSetLoad(KotodamaCommon.myDressSetList.AdvDressSet(chara_no),LoadMode.Normal);

		kAnimator.playInitMotion();
		kAnimator2.playInitMotion();
	}

	/// <summary>
	/// Only dress models are removed. The base model and its face copy stay in place.
	/// </summary>
	public void ResetDress(){
		Debug.LogWarning("ResetDress CALL-*************************************************************************************");

		GameObject m;
		foreach (GameObject	tmp in modelList) {
			m = tmp;
            kModelEx.DropChild(m);
            Destroy(m);
		}

		modelList.Clear();

		kModelEx.ResetParentObject();
	}
	public void SetInitDress(){
		DressSetLoad(initDressSet);
	}
	/// <summary>
	/// The owner comes from awakeLoadMode: User gives User, Enemy gives the enemy status's
	/// DataType, and any other mode gives Npc.
	/// </summary>
	public void SetCardDress(int dressset_id)
	{
		ChangeDressSet = true;
		Classification dress_owner = Classification.Npc;
		if (awakeLoadMode == AwakeLoadMode.User ) {
			dress_owner = Classification.User;
		}
		if (awakeLoadMode == AwakeLoadMode.Enemy ) {
			dress_owner = KotodamaCommon.enemyStatus.DataType;
		}
		DressSetLoad (new DressSet (dress_owner, dressset_id),LoadMode.Normal);
	}
	/// <summary>
	/// Uses Async mode, which only asks the loader to fetch each file. Nothing is instantiated and
	/// no pending load is counted.
	/// </summary>
	public void SetCardDressRequest(int dressset_id){

		Classification dress_owner = Classification.Npc;
		if (awakeLoadMode == AwakeLoadMode.User ) {
			dress_owner = Classification.User;
		}
		if (awakeLoadMode == AwakeLoadMode.Enemy ) {
			dress_owner = KotodamaCommon.enemyStatus.DataType;
		}

		DressSetLoad (new DressSet (dress_owner,dressset_id),LoadMode.Async);
	}

	public void SetCardDress(Card cd){
		SetCardDress(cd.DressSetId);
	}
	public void SetCardDressRequest(Card cd){
		SetCardDressRequest(cd.DressSetId);
	}


	public void DressSetLoad(DressSet dress_set){
		ChangeDressSet = true;
		DressSetLoad(dress_set,LoadMode.Normal);
	}

	/// <summary>
	/// The first non-null set passed here becomes initDressSet, which SetInitDress loads again
	/// later.
	/// </summary>
	public void DressSetLoad(DressSet dress_set,LoadMode load_mode){
		if (dress_set == null) {
			return;
		}
		if(initDressSet == null){
			initDressSet = dress_set;
		}
		List<Dress> tmp = dress_set.GetDressList();
		foreach (Dress tmp2 in tmp) {
			ModelLoad(
				tmp2.ModelFileName(BaseSeiyuModelNo),load_mode
			);
		}
	}

	/// <summary>
	/// Pending Base/Normal loads. ModelLoad increments it and InstantiateModel decrements it, so
	/// zero means every callback has run.
	/// </summary>
	private int modelLoadCount = 0;
	public bool modelLoadingFlag;

	private void loadRequest(){
		modelLoadCount ++;
		modelLoadingFlag = true;
	}

	/// <summary>
	/// Called every frame from Update. It does work only once a load was requested, no loads are
	/// pending and kAnimator reports IsStart, and then it runs once until the next request.
	/// </summary>
	private void loadZeroSetting(){
		if(!modelLoadingFlag){
			return;
		}
		if(modelLoadCount > 0){
			return;
		}
		if(!kAnimator.IsStart){
			return;
		}

		Stopwatch sw = new Stopwatch();
		Debug.Log("------------------------------------------------loadZeroSetting:");
		sw.Start ();

		baseModel.SetActive (true);

		kModelEx.SetParentObject (baseModel, true);


		//--モデルをソート--//
		List<GameObject> sorted_list = new List<GameObject>();
		int i;
		GameObject l;
		DressBase.DressCategory categ;
		// For each category in order, only the first matching model is kept. Example: two Hair
		// models leave just the first one in modelList, and the other stays a child, inactive.
		for (i=0;i<ModelSortList.Count;i++){
			foreach (GameObject	lst in modelList) {
				l = lst;
				categ = (DressBase.DressCategory)KotodamaCommon.ModelFileName2Category(l.name);
				if(ModelSortList[i] == categ){
					sorted_list.Add(l);
					break;
				}
			}
		}
		modelList.Clear ();
		modelList = sorted_list;

		foreach (GameObject	lst in modelList) {
			l = lst;
			int cat = KotodamaCommon.ModelFileName2Category(l.name);
			Debug.Log(l.name + "/categ= " + (DressBase.DressCategory)cat );
			l.SetActive (true);

			// Category values up to 5 are attached with true and higher values with false.
			if(cat <= 5){
				kModelEx.AttachChildObject(l,true);
			}else{
				kModelEx.AttachChildObject(l,false);
			}
		}

		colliderComponentList.Clear ();
		KotodamaSpringCollider[] tmp = transform.GetComponentsInChildren<KotodamaSpringCollider> ();
		foreach (KotodamaSpringCollider sc in tmp) {
			colliderComponentList.Add(sc);
		}

		sw.Stop ();
		Debug.Log("------------------------------------------------sw.Elapsed=:" + sw.Elapsed);

		modelLoadingFlag = false;
		isStart = true;

	}


	private GameObject InstantiateModel(ResourceData resData)
	{
		// If this component has been destroyed, it returns before decrementing, so the counter is
		// left unchanged.
		if (!this) return null;

		// Decrements before the asset check, so a failed load still lets the counter reach zero.
		modelLoadCount--;

		GameObject src_model = resData.obj as GameObject;
		if(!src_model){
			Debug.Log ("--------------modelload error:" + resData.resourceName);
			return null;
		}
		GameObject dst_model = (GameObject)Instantiate (src_model);
		KotodamaCommon.SetParent (dst_model,transform);
		
		// Kept inactive until loadZeroSetting activates the whole set together.
		dst_model.SetActive (false);

		return dst_model;
	}
	private void LoadFinishBaseDelegate(ResourceData resData) {

		GameObject dst_model = InstantiateModel (resData);
		if (dst_model == null) {
			return;
		}


		dst_model.name = BASE_MODEL_NAME;

		BaseModelLoad(dst_model);

		// Assigned after BaseModelLoad. loadZeroSetting dereferences baseModel, so it relies on
		// the base callback having run first.
		baseModel = dst_model;
	}
	private void LoadFinishDelegate(ResourceData resData) {

		GameObject dst_model = InstantiateModel (resData);
		if(dst_model == null){
			return;
		}

		modelList.Add(dst_model);
	}


	public void ModelLoad(string modelname,LoadMode load_mode)
	{
		
		// An empty file name means no model for that item. It returns before counting a load, so
		// the counter is not affected.
		if (modelname.CompareTo (string.Empty) == 0) {
			return;
		}
		if (load_mode == LoadMode.Async) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync (modelname, CacheLevel.Normal);
			return;
		}

		Debug.Log("---------------------------------------------------------------------modelname=" + modelname);
		if (load_mode == LoadMode.Base) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(modelname,LoadFinishBaseDelegate, CacheLevel.Normal);
		} else if (load_mode == LoadMode.Normal) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(modelname,LoadFinishDelegate, CacheLevel.Normal);
		}
		// Counted after the request is issued.
		loadRequest ();
	}

	public void EffectPlay(){
		if(effectObj){
			effectAnimatorComponent.SetTrigger("play_trg");
		}
	}
	private void Update ()
	{
		loadZeroSetting ();

		// Example: set true, the first Update raises changeWait to 1, and the second Update clears
		// the flag and resets changeWait to 0.
		if (changeDressSet) {
			if (changeWait > 0) {
				changeDressSet = false;
				changeWait = 0;
			} else {
				changeWait++;
			}
		}
	}
};
