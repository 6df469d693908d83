/*
 * Runs a horizontally scrolling role picker. CreateImgList spawns one child per role under the
 * container, and mouse drags, arrow buttons and flings move the container with iTween. Every move
 * calls MoveUpdate, which rescales children by their distance from x = 0 and refreshes focusIndex.
 * Each move ends in ResetListView, which snaps the nearest child to the centre. Selecting a locked
 * role requests a payment, and PaymentComplete parses the reply to unlock the role, both in the
 * list and in LocalDatalManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelRole : MonoBehaviour
{
	public GameObject Container;
	public GameObject ScrollViewCanvas;
	public GameObject PanelGameHome;
	public GameObject PanelGameOn;
	public GameObject PanelGameOver;
	public GameObject BtnChooseLeft;
	public GameObject BtnChooseRight;
	public Button BtnSelect;

	public AudioSource FocusOnEffect;
	public Image BgImg;
	public Text TextCount;
	public Text TextName;
	public Text TextPrice;
	/// <summary>
	/// Public, but it is not read anywhere in this class.
	/// </summary>
	public float m_Gap = 0.15f;
	public RuntimeAnimatorController AnimController;
	public GameObject UnlockIcon;
	public GameObject NoAdsTips;
	public Font ChineseFont;
	public bool IsShowing;

	[HideInInspector]
	private int m_FocusIndex;
	private float m_ScreenWidth;
	private float m_ScreenHeight;

	private bool m_TouchBegan;
	private float m_BeginX;
	private float m_PreX;
	private float m_LastOffset;
	private int m_CurPage;
	private int m_TotalPage;
	private float m_Offset;
	private bool m_NeedToStop;

	/// <summary>
	/// Scale of unfocused children; ResetListView and the MoveUpdate clamp both use it as the
	/// floor.
	/// </summary>
	private float m_MinScale = 80;
	private float m_MiddleScale = 100;
	/// <summary>
	/// Scale of the focused child, reached when its world x is 0.
	/// </summary>
	private float m_MaxScale = 155;
	/// <summary>
	/// Spacing between children in world units, rescaled in Awake to the screen width.
	/// </summary>
	private float m_ImgWidth = 1.225f;
	/// <summary>
	/// Set by NextPage/PrePage so that the mouse-up from the button click does not also start a
	/// fling in TouchEnd.
	/// </summary>
	private bool m_ButtonTrigger;
	private bool m_IsSlide;

	private MusicType formerMusicType;

	/// <summary>
	/// Cleared by TouchMove when dragging against a list end, so that TouchEnd uses a short
	/// fixed-time tween instead of a speed-based one.
	/// </summary>
	private bool m_NeedToMoveInEnd = true;
	private Transform m_ContainerTransform;

	/// <summary>
	/// The setter refreshes the counter, name, font and select-button state each time it is
	/// assigned, even if the value is unchanged; only the focus sound is skipped then.
	/// </summary>
	public int focusIndex{
		get{ 
			return m_FocusIndex; 
		}
		set { 
			if (value != m_FocusIndex && !m_IsSlide) {
				AudioManager.Instance.PlayEffect (FocusOnEffect);
			}

			m_FocusIndex = value;
			// Shown one-based, e.g. index 2 with 10 children gives "3/10".
			TextCount.text = (m_FocusIndex + 1) + "/" + m_ContainerTransform.GetChildCount ();
			TextName.text = "" + Localizatron.Instance.Translate(RoleManager.Instance.RoleList[m_FocusIndex].Name,null,null);

			if (Application.systemLanguage.ToString () == "ChineseSimplified" || 
			    Application.systemLanguage.ToString () == "Chinese" || 
			    Application.systemLanguage.ToString () == "ChineseTraditional") {
				TextName.font = ChineseFont;
			}

			// Role 0 is always selectable; any other role needs its unlock flag.
			if(value == 0 || LocalDatalManager.Instance.IsRoleUnlock(value)){
				TextPrice.text = "OK";
				BtnSelect.interactable = true;
			}else{
				TextPrice.text = "OK";
				BtnSelect.interactable = false;
			}
		}
	}


	private void Awake(){
		// Assumes 100 pixels per world unit; e.g. orthographicSize 5 gives a height of 1000, and
		// aspect 0.5625 then gives a width of 562.5.
		m_ScreenHeight = Camera.main.orthographicSize*2*100;
		m_ScreenWidth = m_ScreenHeight*Camera.main.aspect;
		// With that width, 1.225 * 562.5 / 560 ≈ 1.23 world units between children.
		m_ImgWidth = m_ImgWidth*m_ScreenWidth/560f;
	}

	private void Start()
	{
		this.focusIndex = LocalDatalManager.Instance.RoleIndex;
		this.m_ContainerTransform = this.Container.transform;
		// Buttons are found by GameObject name, so each named object must exist and be active when
		// Start runs, or Find returns null.
		Hashtable btns = new Hashtable();
		btns.Add ("BtnCloseRole","Button");
		btns.Add ("BtnSelectRole","Button");
		btns.Add ("BtnChooseLeft","Button");
		btns.Add ("BtnChooseRight","Button");
		foreach (DictionaryEntry item in btns) {
			var key = item.Key as string;
			var type = item.Value as string;
			GameObject btnObj = GameObject.Find (key);
			if (type == "Button") {
				Button btn = btnObj.GetComponent<Button> ();
				btn.onClick.AddListener (() => {
					OnClick (btnObj);
				});
			}

		}
		// Runs after m_ContainerTransform is set, because the children are parented to it.
		this.CreateImgList();
	}

	private void CreateImgList(){
		List<RoleManager.CustomData> roleList = RoleManager.Instance.RoleList;
		// Half the screen width in world units, negated; the first child sits at the left screen
		// edge and each later child sits one m_ImgWidth further right.
		float offsetX = -m_ScreenWidth*0.5f*0.01f;
		int curr = 0;
		foreach(RoleManager.CustomData data in roleList){
			GameObject img = Instantiate (data.Go, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			img.transform.parent = m_ContainerTransform;
			img.transform.localScale = new Vector3(m_MinScale,m_MinScale,m_MinScale);
			Vector3 pos = img.transform.position;
			pos.x = offsetX + m_ImgWidth * curr;
			img.transform.position = pos;
			img.AddComponent<RoleShowControl>();
			if(curr > 0){
				img.GetComponent<Animator>().runtimeAnimatorController = this.AnimController;
			}

			// Role 0 never gets a lock icon; other roles get one unless already unlocked.
			if(curr != 0 && !LocalDatalManager.Instance.IsRoleUnlock(curr)){
				img.GetComponent<RoleShowControl>().AddUnlockIcon(this.UnlockIcon);
			}
			curr ++;
		}
		//输入解锁某一角色的方法
		UnlockByIndex (0);
		UnlockByIndex (1);
		LocalDatalManager.Instance.UnlockRole(0);
		LocalDatalManager.Instance.UnlockRole(1);

		this.ResetContainerPosition ();
	}


	/// <summary>
	/// Mouse button 0 stands in for touch: press, hold and release map to TouchBegan, TouchMove and
	/// TouchEnd.
	/// </summary>
	private void Update(){
		if (Input.GetMouseButtonDown (0)) {
			Debug.Log ("Click!@");
			TouchBegan (Input.mousePosition);
		} else if (Input.GetMouseButton (0)) {
			TouchMove (Input.mousePosition);
		} else if (Input.GetMouseButtonUp (0)) {
			TouchEnd (Input.mousePosition);
		}

		// Escape 暂定用作Back键
		if (IsShowing && Input.GetKeyDown (KeyCode.Escape)) {
			// Escape returns to whichever panel matches the current game state before this panel
			// hides, like BtnCloseRole does.
			switch(GameManager.Instance.GameStatus){
			case GameManager.GameStatusType.GameHome:
				PanelGameHome.GetComponent<PanelGameHome> ().Show ();
				RoleManager.Instance.Player.SetActive (true);
				break;
			case GameManager.GameStatusType.GameOver:
				PanelGameOver.SetActive (true);
				UIManager.Instance.LayerCoin.gameObject.SetActive (true);
				break;
			default:
				Debug.Log ("面板切换错误，非法的游戏状态");
				break;
			}
			//点击返回主界面 
			Hide ();
		} 
	}

	/// <summary>
	/// Moves the update.
	/// </summary>
	private void MoveUpdate(){
		Vector3 currentScreenPos = this.m_ContainerTransform.position;
		foreach(Transform child in this.m_ContainerTransform ){
			Vector3 childPos = child.position;
			float distance = childPos.x;
			//距离从左到右 由负变正
			float dis = Mathf.Abs(distance);
			//设置相应的缩放值
			float scale = Mathf.Max(m_MaxScale-(m_MaxScale - m_MinScale)*dis/1.15f,m_MinScale);
			child.localScale = new Vector3(scale,scale,1);
		}
		this.focusIndex = ComputeFocusIndex();
		if(this.focusIndex == 0){
			this.BtnChooseLeft.SetActive(false);
		}else{
			this.BtnChooseLeft.SetActive(true);
		}
		if(this.focusIndex == Container.transform.childCount - 1){
			this.BtnChooseRight.SetActive(false);
		}else{
			this.BtnChooseRight.SetActive(true);
		}

		Transform lastChild = m_ContainerTransform.GetChild(m_ContainerTransform.childCount-1);
		Transform firstChild = m_ContainerTransform.GetChild(0);
		// The list is past an end when the last child is left of centre or the first is right of
		// it; once the drag is released this snaps it back a single time.
		if(lastChild.position.x <= -0.1f || firstChild.position.x >= 0.1f){

			if(!this.m_NeedToStop && ! Input.GetMouseButton(0)){
				Debug.Log("It's time to Stop!!!!");
				this.ResetListView ();
				// Stays set until SetNotNeedToStop runs after the snap tween, or until the next
				// TouchBegan, which blocks repeated resets on every update frame.
				this.m_NeedToStop = true;
			}
		}
	}

	private void SetNotNeedToStop(){
		this.m_NeedToStop = false;
	}

	/// <summary>
	/// Toucheds the began.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void TouchBegan (Vector3 pos)
	{
		this.m_TouchBegan = true; 
		// Cancels any fling or snap in progress so the drag takes direct control.
		iTween.Stop (this.Container);
		this.m_BeginX = pos.x;
		this.m_PreX = pos.x;
		this.m_LastOffset = 0;
		this.m_NeedToStop = false;
	}

	/// <summary>
	/// Touchs the move.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void TouchMove (Vector3 pos)
	{
		if (!m_TouchBegan) {
			return;
		}
		//更新视图相关数据
		this.MoveUpdate ();
		this.m_Offset = pos.x - this.m_PreX;
		//如果是第一个或是最后一个，偏移有阻力
		if((this.focusIndex == 0 && this.m_Offset > 0) ||(this.focusIndex == this.m_ContainerTransform.childCount-1 && m_Offset < 0)){
			// Dragging past either end is damped, e.g. a 100-pixel drag moves 0.5 units normally
			// but only about 0.071 units here.
			this.m_Offset *= 0.1425f;
			this.m_NeedToMoveInEnd = false;
		}

		Vector3 containerPos = Container.transform.position;
		// Converts pixel delta to world units at 0.005 units per pixel.
		containerPos.x += this.m_Offset * 0.005f;
		this.m_PreX = pos.x;
		this.m_LastOffset = this.m_Offset;
		Container.transform.position = containerPos;
	}

	/// <summary>
	/// Toucheds the end.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void TouchEnd (Vector3 pos)
	{
		// when BtnChoose has pressed,this method should be no longer run
		if (this.m_ButtonTrigger) {
			this.m_ButtonTrigger = false;
			return;
		}

		if (this.m_NeedToMoveInEnd) {
			// The fling distance is the last frame's pixel delta divided by 30, and it eases out
			// before ResetListView snaps to the nearest child.
			iTween.MoveBy (Container, iTween.Hash ("x", (pos.x - m_PreX) / 30, "easeType", iTween.EaseType.easeOutQuart, "speed", 5, 
				"oncomplete", "ResetListView", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));
		} else {
			this.m_NeedToMoveInEnd = true;
			// Resets the flag for the next drag and uses a fixed 0.18 s tween after an end-of-list
			// drag.
			iTween.MoveBy (Container, iTween.Hash ("x", (pos.x - m_PreX) / 30, "easeType", iTween.EaseType.easeOutQuart, "time",0.18f, 
				"oncomplete", "ResetListView", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));
		}
		this.m_TouchBegan = false;
	}

	/// <summary>
	/// Nexts the page.
	/// </summary>
	private void NextPage(){
		this.m_ButtonTrigger = true;
		////向左滑动
		iTween.MoveBy (Container, iTween.Hash ("x", -m_ImgWidth, "easeType", iTween.EaseType.easeOutQuart, "speed",5, 
			"oncomplete", "ResetListView", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));
	}

	/// <summary>
	/// Pres the page.
	/// </summary>
	private void PrePage(){
		this.m_ButtonTrigger = true;
		////向右滑动
		iTween.MoveBy (Container, iTween.Hash ("x", m_ImgWidth, "easeType", iTween.EaseType.easeOutQuart, "speed",5, 
			"oncomplete", "ResetListView", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));
	}

	/// <summary>
	/// Validates the  page value.
	/// </summary>
	/// <returns>The page value.</returns>
	/// <param name="value">Value.</param>
	private int ValidPageValue(int value){
		// Clamps only the two out-of-range neighbours, 0 and m_TotalPage + 1, onto the first and
		// last page; any other value is returned unchanged.
		if(value == 0){
			value = 1;
		}else if(value == m_TotalPage+1){
			value = m_TotalPage;
		}
		return value;
	}

	/// <summary>
	/// Resets the list view.
	/// </summary>
	private void ResetListView (){
		iTween.Stop(this.Container);
		this.focusIndex = this.ComputeFocusIndex ();


		//只将Container position.x设置为中心,不管其他参数，故要对position重设
		Vector3 currvec = this.m_ContainerTransform.position;
		// Offsets the half-screen start used in CreateImgList, so the focused child lands near x =
		// 0 when the container was at x = 0 during layout.
		currvec.x = m_ScreenWidth*0.5f*0.01f - focusIndex*m_ImgWidth;
		iTween.MoveTo (Container, iTween.Hash ("position", currvec, "easeType", iTween.EaseType.easeOutQuart, "time", 0.185f, 
			"oncomplete", "SetNotNeedToStop", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));

		//调整图片放大缩小效果
		int i = 0;
		foreach(Transform child in Container.transform){
			// Only the focused child plays its show animation and grows to m_MaxScale; all others
			// stop and shrink to m_MinScale.
			if(i == this.focusIndex){
				child.GetComponent<RoleShowControl>().Show();
				//img放大
				iTween.ScaleTo(child.gameObject,iTween.Hash("scale",new Vector3(this.m_MaxScale,this.m_MaxScale,this.m_MaxScale),
				               "easeType",iTween.EaseType.easeOutQuart,"time",0.35f));
			}else{
				child.GetComponent<RoleShowControl>().Stop();
				//img缩小
				iTween.ScaleTo(child.gameObject,iTween.Hash("scale",new Vector3(this.m_MinScale,this.m_MinScale,this.m_MinScale),
					"easeType",iTween.EaseType.easeOutQuart,"time",0.35f));
			}
			i++;
		}
	}

	/// <summary>
	/// Unlocks the by index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void UnlockByIndex(int index)
	{
		int curr = 0;
		foreach (Transform child in m_ContainerTransform) 
		{
			// Walks the children in order; an index at or beyond the child count removes nothing.
			if (curr == index) {
				child.GetComponent<RoleShowControl> ().RemoveUnlockIcon();
				Debug.Log ("Remove UnlockIcon");
				break;
			}
			curr++;
		}
	}

	/// <summary>
	/// Computes the index of the active view.
	/// </summary>
	/// <returns>The active view index.</returns>
	private int ComputeFocusIndex(){
		int i = 0;
		// Children farther than 100 units from x = 0 are ignored, and index 0 is returned if none
		// is closer.
		float minDistance = 100;
		//默认索引为0
		int currIndex = 0;
		foreach(Transform child in m_ContainerTransform){
			//求离中心点最近的
			Vector3 pos = child.position;
			float distance = pos.x;
			// The strict comparison keeps the lower index when two children are equally close.
			if(minDistance > Mathf.Abs(distance)){
				minDistance = Mathf.Abs(distance);
				currIndex = i;
			}
			i++;
		}
		return currIndex;
	}
	/// <summary>
	/// Raises the click event.
	/// Button点击
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void OnClick(GameObject sender){
		AudioManager.Instance.PlayBtnEffect ();
		switch (sender.name) {
		case "BtnCloseRole":
			switch(GameManager.Instance.GameStatus){
			case GameManager.GameStatusType.GameHome:
				PanelGameHome.GetComponent<PanelGameHome> ().Show ();
				//panel切换
				RoleManager.Instance.Player.SetActive (true);
				break;
			case GameManager.GameStatusType.GameOver:
				PanelGameOver.SetActive (true);
				UIManager.Instance.LayerCoin.gameObject.SetActive (true);
				break;
			default:
				Debug.Log ("面板切换错误，非法的游戏状态");
				break;
			}
			//点击返回主界面 
			Hide();
			break;
		case "BtnSelectRole":
			this.SelectRole (focusIndex);
			break;
		case "BtnChooseLeft":
			Debug.Log("BtnChooseLeft");
			this.PrePage ();
			break;
		case "BtnChooseRight":
			Debug.Log("BtnChooseRight");
			this.NextPage ();
			break;

		// No handler is registered under this name in Start.
		case "BtnReStore":
			break;
		default:
			Debug.Log ("undefine name:" + sender.name);
			break;

		}
	}


	private void SelectRole(int roleIndex){
		if(LocalDatalManager.Instance.IsRoleUnlock(roleIndex)){
			// Unlocked roles are applied at once, the game restarts, and the panel closes.
			RoleManager.Instance.ChangePlayerTo(roleIndex);
			//开始游戏
			GameController.Instance.ReStartGame(false);
			//面额切换
			Hide ();
			return;
		}

		//支付
		//根据产品所设计的规则
		if (roleIndex == 20) {
			roleIndex = 21;
		}

		// Zero-padded to three digits, e.g. role 7 gives "gapjumpcharacter007".
		string identifier = "gapjumpcharacter" + string.Format("{0:D3}",roleIndex);;
		Debug.Log ("identifier: " + identifier);
		HEGspKit.RequestPayment (identifier);
	}


	/// <summary>
	/// 显示
	/// </summary>
	public void Show(){
		BgImg.overrideSprite = WeatherResManager.Instance.ResList [GameManager.Instance.WeatherIndex].Sky;
		// Saved so that Hide can restore the music that was playing before the panel opened.
		this.formerMusicType = AudioManager.Instance.MusicType;
		AudioManager.Instance.MusicType = MusicType.MusicRole;
		this.gameObject.SetActive (true);

		if (m_ContainerTransform == null) {
			this.m_ContainerTransform = this.Container.transform;
		}
		// Recentres on the saved role only when the container has been moved away from x = 0.
		if (this.m_ContainerTransform.position.x != 0) {
			this.ResetContainerPosition();
		}
		this.IsShowing = true;
		NoAdsTips.SetActive (false);

		// Removes lock icons for roles unlocked since the list was built, e.g. by purchase.
		for(int i=0 ; i < this.m_ContainerTransform.childCount ; i++){
			if(LocalDatalManager.Instance.IsRoleUnlock(i)){
				UnlockByIndex (i);
			}
		}
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	public void Hide(){
		this.IsShowing = false;
		AudioManager.Instance.MusicType = this.formerMusicType;
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// 延时开始游戏
	/// </summary>
	private void DelayBeginGame(){
		GameManager.Instance.GameStatus = GameManager.GameStatusType.GameOn;
	}

	/// <summary>
	/// 重置container 到 0，0，0
	/// </summary>
	private void ResetContainerPosition(){
		// Sets focusIndex from the saved role before GetChild uses it, so the saved index must be
		// below the child count.
		focusIndex = LocalDatalManager.Instance.RoleIndex;
		this.m_ContainerTransform.position = new Vector3 (0, 
		                                                  this.m_ContainerTransform.position.y, this.m_ContainerTransform.position.z);
		// Tweens the container left by the focused child's world x so that this child ends at x =
		// 0; ResetListView then applies the focus scaling.
		Vector3 currScreenPos = new Vector3(-this.m_ContainerTransform.GetChild(focusIndex).position.x
		                                    ,0,0)+this.m_ContainerTransform.position;
		iTween.MoveTo (Container, iTween.Hash ("position",currScreenPos, "easeType", iTween.EaseType.easeOutQuart, "time", 0.185f, 
			"oncomplete", "ResetListView", "oncompletetarget", gameObject, "onupdate", "MoveUpdate", "onupdatetarget", gameObject));
	}

	/// <summary>
	/// Paymants the complete.
	/// 从HESpgKit支付成功反馈
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	public void PaymentComplete(object sender, HEGameLibEventArgs e)
	{
		Debug.Log ("PanelRole message is :" + e.Message);
		// The message is expected as "identifier,status"; without a comma, s[1] throws
		// IndexOutOfRangeException.
		string[] s = e.Message.Split(',');
		string identifier = s[0];
		string status = s[1];

		if (status == "Success") {
			// Drops the 16-character prefix and keeps the numeric suffix, e.g.
			// "gapjumpcharacter021" gives 21, which the next step maps to role 20.
			int unlockSelectedId = Int32.Parse(identifier.Substring(16));
			Debug.Log("unlockSelectedId is : " + unlockSelectedId);

			if(unlockSelectedId == 21){
				unlockSelectedId = 20;
			}

			UnlockByIndex (unlockSelectedId);
			LocalDatalManager.Instance.UnlockRole (unlockSelectedId);
			// The role index doubles as the child index, because CreateImgList adds children in
			// RoleList order.
			GameObject unlockSelectedObj = this.m_ContainerTransform.GetChild (unlockSelectedId).gameObject;
			unlockSelectedObj.GetComponent<RoleShowControl> ().FirstBuy ();
		} else if (status == "IapConfigSuccess"){  
			//local data is in confict with iTunesConnect && play Store
			//restore confict
			//还原Identifier冲突
		} else if (status == "Error") {  
			//restore fail
			//还原失败
		}

	}
	/// <summary>
	/// Paymants the complete test.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void PaymentCompleteTest(string msg){
		string[] s = msg.Split(',');
		string identifier = s[0];
		string status = s[1];
		
		if (status == "Success") {
			Debug.Log("identifier: "+identifier);
			int unlockSelectedId = Int32.Parse(identifier.Substring(16));
			if(unlockSelectedId == 21){
				unlockSelectedId = 20;
			}
			Debug.Log("unlockSelectedId " + unlockSelectedId);
			UnlockByIndex (unlockSelectedId);
			LocalDatalManager.Instance.UnlockRole (unlockSelectedId);
			GameObject unlockSelectedObj = this.m_ContainerTransform.GetChild (unlockSelectedId).gameObject;
			unlockSelectedObj.GetComponent<RoleShowControl> ().FirstBuy ();
			// Unlike PaymentComplete, this path also records that a purchase has happened.
			LocalDatalManager.Instance.HasIAP = true;
			
		} else if (status == "IapConfigSuccess"){  
			//local data is in confict with iTunesConnect && play Store
			//restore confict
			//还原Identifier冲突
		} else if (status == "Error") {  
			//restore fail
			//还原失败
			Debug.Log("info is: "+ s);
			int unlockSelectedId = Int32.Parse(identifier.Substring(16));
			if(unlockSelectedId == 21){
				unlockSelectedId = 20;
			}
			
		}
	}

	/// <summary>
	/// Tests the unlock all.
	/// </summary>
	private void TestUnlockAll(){
		// Feeds synthetic success messages for roles 1 through 19 through the normal unlock path.
		for(int i=1 ; i < 20 ; i++){
			string identifier = "gapjumpcharacter" + string.Format("{0:D3}",i);
			PaymentCompleteTest(identifier + ",Success");
		}
	}

	/// <summary>
	/// Tests the lock all.
	/// </summary>
	private void TestLockAll(){
		// Locks roles 1 through 19 in saved data only; the list's lock icons are not restored.
		for(int i=1 ; i < 20 ; i++){
			LocalDatalManager.Instance.LockRole(i);
		}
	}
}
