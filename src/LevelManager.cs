/*
 * Runs a round-based session in one scene. Each time ballsDead catches up with ballNr, the next
 * round starts: ballNr rises toward a per-stage cap, every obstacle moves down one unit, and a
 * random row is spawned whose hit points grow with the round counter. The stage comes from the
 * scene name and the saved "Stage" preference, with 99 for endless and 666 inside HELL, and it
 * picks both the ball cap and the spawn pattern. Removing every obstacle pays a reward and
 * advances the saved stage, while an obstacle reaching the bottom ends the game and banks the
 * score. Progress, points, high score, ball choice and hell flags live in PlayerPrefs, and the
 * Controller, Bonuses, HighScores, Store and AdManager components on this GameObject are fetched
 * in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Number of the current round's balls; NewLevel raises it by one each round and clamps it to
	/// maxBallnr.
	/// </summary>
	[HideInInspector]
	public int ballNr;
	/// <summary>
	/// Compared with ballNr in Update; when the two are equal and no stage is cleared, the next
	/// round begins.
	/// </summary>
	[HideInInspector]
	public int ballsDead;
	public GameObject[] spawnPos;
	public GameObject obst;
	/// <summary>
	/// Cached in Start; canControl and ball are set on it from many methods, so Start must run
	/// before any of them.
	/// </summary>
	Controller ctr;
	Ball ballScript;
	public GameObject goMenu;
	[HideInInspector]
	public bool replay;
	public Text nrText;
	public Text damageM;
	public Text scoreTM;
	public Text highscore;
	public Text goldg;
	string sc;
	/// <summary>
	/// ObstacleScript of the obst prefab itself, not of a spawned clone; the stage spawners write
	/// hitPoints here just before each Instantiate of obst.
	/// </summary>
	ObstacleScript os;
	[HideInInspector]
	public int scoreMultiplier = 1;
	[HideInInspector]
	public int score;
	public Text scoreT;
	private Animator scoreTAn;
	public GameObject b1, b2, b3, b4, b5, b6;
	public GameObject bonusSpawn;
	Bonuses bns;

	public Text shopPointsTxt;
	public GameObject completedEverythingPopUp;
	/// <summary>
	/// Counts up to 240 before Update may start a round.
	/// </summary>
	private int firstFrames;
	[HideInInspector]
	public bool hasCollided;
	float timer;
	[HideInInspector]
	public float obstDeathTime;
	/// <summary>
	/// Set by LevelCleared and cleared by CreateMoreObstacles; while true, NewLevel neither moves
	/// nor spawns obstacles.
	/// </summary>
	bool noObst;
	HighScores lb;
	Store str;

	//effects
	public GameObject stball, wood, copper, stone, silver, gold, toxicWaste, zombie, diamond, fire, plasma, fireDemon, hellBall;
	int currEff;
	public GameObject[] eff;
	ParticleSystem ps;
	AdManager am;

	private int stage;
	/// <summary>
	/// Set once by CheckForObstacles when the stage is cleared; it stops Update from starting
	/// rounds and GameOver from acting for the rest of the scene.
	/// </summary>
	bool newStage;
	public string stageSubT;
	public Text stageTxt;
	public GameObject stgClearedPopUp;
	public Text stgScoreTxt, stgHighScoreTxt, stgClearedPointsTxt;
	[HideInInspector]
	public int maxBallnr;
	/// <summary>
	/// When true, SetBall ignores the saved ball and always uses hellBall; only Start sets it, in
	/// the HELL scene.
	/// </summary>
	bool overrideB;
	public GameObject goToHellPopUp;
	public GameObject hellGOPopUp;
	public GameObject hellClearedMenu;
	public GameObject tutorial;
	/// <summary>
	/// Round counter; it is never reset within a scene and scales every spawned obstacle's hit
	/// points.
	/// </summary>
	int count;

	/// <summary>
	/// Stage 99 is endless mode and is kept as it is. Any other stored value is overwritten from
	/// the scene name on every load, so the scene decides the stage. A scene not listed keeps the
	/// stored value, which defaults to 1. The scene name is read in endless mode too, so that HELL
	/// reached from it runs as HELL.
	/// </summary>
	void Awake(){
		// Time.timeScale is static and survives scene loads, so it is put back to normal speed
		// here.
		Time.timeScale = 1;
		sc = SceneManager.GetActiveScene().name;
		if(PlayerPrefs.GetInt ("Stage") != 99){
			if(sc == "Desert"){
				PlayerPrefs.SetInt ("Stage", 1);
			}
			if(sc == "Forest"){
				PlayerPrefs.SetInt ("Stage", 2);
			}
			if(sc == "UnderTheSea"){
				PlayerPrefs.SetInt ("Stage", 3);
			}
			if(sc == "Mountains"){
				PlayerPrefs.SetInt ("Stage", 4);
			}
			if(sc == "Egypt"){
				PlayerPrefs.SetInt ("Stage", 5);
			}
			if(sc == "StarryAsia"){
				PlayerPrefs.SetInt ("Stage", 6);
			}
			if(sc == "DawningCity"){
				PlayerPrefs.SetInt ("Stage", 7);
			}
			if(sc == "Netherland"){
				PlayerPrefs.SetInt ("Stage", 8);
			}
			if(sc == "Graveyard"){
				PlayerPrefs.SetInt ("Stage", 9);
			}
			stage = PlayerPrefs.GetInt ("Stage", 1);
		}else{
			stage = 99;
		}
	}

	void Start(){
		// Requests 720 by 1280 fullscreen.
		Screen.SetResolution (720, 1280, true);
		newStage = false;
		replay = false;
		ballNr = 0;
		ballsDead = 0;

		bns = gameObject.GetComponent<Bonuses>();
		ctr = gameObject.GetComponent <Controller> ();
		os = obst.GetComponent <ObstacleScript> ();
		lb = gameObject.GetComponent <HighScores> ();
		str = gameObject.GetComponent <Store> ();
		// Shows the score and multiplier, e.g. "0   x1".
		scoreT.text = score.ToString () + "   x" + scoreMultiplier;
		scoreTAn = scoreT.GetComponent<Animator> ();
		// overrideB must be set before SetBall below so that HELL forces hellBall.
		if(sc == "HELL"){
			overrideB = true;
		}
		SetBall (PlayerPrefs.GetString ("Ball"));
		am = gameObject.GetComponent <AdManager> ();
		// Called before stage becomes 666; UpdateStageText leaves the text alone in HELL anyway.
		UpdateStageText ();
		if(sc == "HELL"){
			// Overrides whatever Awake read, so HELL always spawns through SpawnHell.
			stage = 666;
			maxBallnr = 66;
		}
		// Stages 1 to 9 allow 15 + 5 × stage balls, e.g. stage 4 gives 35; endless allows 50 and
		// HELL 66. Any other stage leaves maxBallnr at 0.
		if(stage == 1){
			maxBallnr = 20;
			// The tutorial shows only on stage 1 and only until CloseTutorial stores SeenTutorial.
			if(PlayerPrefs.GetInt("SeenTutorial") == 0){
				OpenTutorial ();
			}
		}
		if(stage == 2){
			maxBallnr = 25;
		}
		if(stage == 3){
			maxBallnr = 30;
		}
		if(stage == 4){
			maxBallnr = 35;
		}
		if(stage == 5){
			maxBallnr = 40;
		}
		if(stage == 6){
			maxBallnr = 45;
		}
		if(stage == 7){
			maxBallnr = 50;
		}
		if(stage == 8){
			maxBallnr = 55;
		}
		if(stage == 9){
			maxBallnr = 60;
		}
		if(stage == 99){
			maxBallnr = 50;
		}
		ctr.canControl = true;
	}

	/// <summary>
	/// Blocks input while the tutorial is open; CloseTutorial gives it back and records that it was
	/// seen.
	/// </summary>
	public void OpenTutorial(){
		ctr.canControl = false;
		tutorial.SetActive(true);
	}

	public void CloseTutorial(){
		tutorial.SetActive(false);
		ctr.canControl = true;
		PlayerPrefs.SetInt ("SeenTutorial", 1);
	}

	public void DieEffect(Vector3 pos){
		StartCoroutine (DeathEffect (pos));
	}

	/// <summary>
	/// Cycles through the first three effect objects, so eff needs at least three entries. Each
	/// burst hides its own effect object again after 0.3 s.
	/// </summary>
	IEnumerator DeathEffect(Vector3 p){
		if(currEff == 3){
			currEff = 0;
		}
		// currEff is advanced before the wait and another burst may start meanwhile, so the index
		// to hide is kept here.
		int shown = currEff;
		ps = eff [currEff].GetComponent<ParticleSystem> ();
		eff [currEff].SetActive (true);
		eff [currEff].transform.position = p;
		ps.Emit (250);
		currEff++;
		yield return new WaitForSeconds (0.3f);
		eff [shown].SetActive (false);
	}

	/// <summary>
	/// Maps the saved ball name to a prefab for the Controller; any unlisted or empty name falls
	/// back to stball. It also resets damageMultiplier to the saved InitialDamage, default 1.
	/// </summary>
	public void SetBall(string ball){
		if(overrideB == false){
			if(ball == "Wood"){
				ctr.ball = wood;
			}
			else if(ball == "Copper"){
				ctr.ball = copper;
			}
			else if(ball == "Stone"){
				ctr.ball = stone;
			}
			else if(ball == "Silver"){
				ctr.ball = silver;
			}
			else if(ball == "Gold"){
				ctr.ball = gold;
			}
			else if(ball == "ToxicWaste"){
				ctr.ball = toxicWaste;
			}
			else if(ball == "Zombie"){
				ctr.ball = zombie;
			}
			else if(ball == "Diamond"){
				ctr.ball = diamond;
			}
			else if(ball == "Fire"){
				ctr.ball = fire;
			}
			else if(ball == "Plasma"){
				ctr.ball = plasma;
			}
			else if(ball == "FireDemon"){
				ctr.ball = fireDemon;
			}
			else{
				ctr.ball = stball;
			}
		}else{
			ctr.ball = hellBall;
		}
		bns.damageMultiplier = PlayerPrefs.GetInt ("InitialDamage", 1);
	}

	void Update(){
		// A while, not an if: all 240 steps run inside the first Update call, so firstFrames is
		// 240 after it.
		while(firstFrames <240){
			damageM.text = "Damage: " + bns.damageMultiplier.ToString ();
			firstFrames++;
			ctr.canControl = true;
		}
		// At scene start ballNr and ballsDead are both 0, so the first Update already calls
		// NewLevel, which lifts ballNr to 1 and spawns the first row.
		if(ballsDead == ballNr && firstFrames >= 240 && !newStage){
			NewLevel ();
			ctr.canControl = true;
		}
	}

	public void PlayScoreTAnim(){
		StartCoroutine (ScoreTAnim());
	}

	/// <summary>
	/// Holds the "Animate" parameter true for 0.1 s, then turns it off.
	/// </summary>
	IEnumerator ScoreTAnim(){
		scoreTAn.SetBool ("Animate", true);
		yield return new WaitForSeconds (0.1f);
		scoreTAn.SetBool ("Animate", false);
	}

	/// <summary>
	/// Stores the current stage, 99 in endless, so LevelCleared and THANKS_SATAN can return to it
	/// after HELL.
	/// </summary>
	public void GoToHellButton(){
		PlayerPrefs.SetInt ("PreHellStage", stage);
		SceneManager.LoadScene ("HELL");
	}

	/// <summary>
	/// Endless mode has no cap to show, e.g. "x7"; otherwise it reads like "x7 / 20".
	/// </summary>
	public void UpdateBallText(){
		if(stage == 99){
			nrText.text = "x" + ballNr.ToString ();
		}
		else{
			nrText.text = "x" + ballNr.ToString () + " / " + maxBallnr.ToString ();
		}
	}

	/// <summary>
	/// Starts the next round. It resets the multiplier, removes every ball, shifts every obstacle
	/// down and spawns a new row unless obstacles are paused or the stage is cleared.
	/// </summary>
	void NewLevel(){
		// The hell popup appears only when the score is exactly 666 at a round change and HELL was
		// never cleared.
		if(score == 666 && PlayerPrefs.GetInt ("LoadedHell") == 0){
			goToHellPopUp.SetActive (true);
		}
		count++;
		ballNr++;
		ctr.spriteGO.transform.position = ctr.spawnPos;
		// ballsToSpawn is written only below the cap; once ballNr reaches maxBallnr the last value
		// below it is kept. With a cap of 20, it stays 19.
		if(ballNr < maxBallnr){
			UpdateBallText();
			ctr.ballsToSpawn = ballNr;
		}
		if(ballNr == maxBallnr){
			UpdateBallText ();
		}
		if(ballNr > maxBallnr){
			ballNr = maxBallnr;
			UpdateBallText ();
		}
		scoreMultiplier = 1;
		scoreT.text = score.ToString () + "   x" + scoreMultiplier.ToString ();
		GameObject [] balls = GameObject.FindGameObjectsWithTag ("Ball");
		for(int i = 0; i < balls.Length; i++){
			Destroy (balls [i]);
		}
		ctr.canControl = true;
		if(noObst == false && newStage == false){
			GameObject [] obsts = GameObject.FindGameObjectsWithTag ("Obst");
			if(obsts.Length != 0){
				for(int i = 0; i < obsts.Length; i++){
					// Each obstacle drops one unit on the y axis per round.
					obsts [i].transform.position = new Vector3(obsts[i].transform.position.x, obsts[i].transform.position.y -1, obsts[i].transform.position.z);
				}
				for(int i = 0; i < obsts.Length; i++){
					// One obstacle at or below -4.35 is enough; setting i to the length ends the
					// loop so GameOver runs once per round.
					if(obsts[i].transform.position.y <= -4.35f){
						GameOver ();
						i = obsts.Length;
					}
				}
			}
			// A new row is spawned even in the round that called GameOver.
			CreateMoreObstacles(stage);
			// No bonus on the first round or in HELL.
			if(ballNr != 1 && sc != "HELL"){
				TryBonus ();
			}
			// Counting starts again for the balls of the new round.
			ballsDead = 0;
			if(newStage){
				ballsDead = 0;
				ballNr = 0;
			}
		}
	}

	/// <summary>
	/// Each spawn slot gets an obstacle with probability 4 in 5 (Random.Range(0, 5) yields 0 to 4).
	/// Here hitPoints is set on the spawned clone, a fixed 666, not scaled by count.
	/// </summary>
	private void SpawnHell(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range (0, 5);
			if(r<4){
				GameObject go = Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
				ObstacleScript os = go.GetComponent <ObstacleScript> ();
				os.hitPoints = 666;
			}
		}
		ctr.canControl = true;
	}

	/// <summary>
	/// Endless mode never ends by clearing. Otherwise, with no object tagged "Obst" left, newStage
	/// is set first, which blocks further rounds and GameOver, and the rewards and menu texts
	/// follow.
	/// </summary>
	public void CheckForObstacles(){
		if(newStage == false && stage != 99){
			GameObject [] obsts = GameObject.FindGameObjectsWithTag ("Obst");
			if(obsts.Length == 0){
				newStage = true;
				LevelCleared ();
				UpdateStageMenuTexts ();
			}
		}
	}

	/// <summary>
	/// Removes the balls and pauses obstacle handling. In HELL it first restores Stage from
	/// PreHellStage, because RewardLevelCleared reads Stage from PlayerPrefs.
	/// </summary>
	void LevelCleared(){
		GameObject [] balls = GameObject.FindGameObjectsWithTag ("Ball");
		for(int i = 0; i < balls.Length; i++){
			Destroy (balls [i]);
		}
		noObst = true;
		if(sc == "HELL"){
			PlayerPrefs.SetInt ("Stage", PlayerPrefs.GetInt ("PreHellStage"));
		}
		am.PlaySimpleAd();
		RewardLevelCleared ();
	}

	public void THANKS_SATAN(){
		// LoadScene with an int uses the build index. This relies on the stage number matching the
		// scene's position in the build settings; endless mode (99) goes on in a random stage scene.
		if(PlayerPrefs.GetInt ("PreHellStage") == 99){
			LoadRandomScene ();
		}else{
			SceneManager.LoadScene (PlayerPrefs.GetInt ("PreHellStage"));
		}
	}

	/// <summary>
	/// Reads the saved stage, pays 15000 × stage points outside HELL (stage 4 gives 60000), records
	/// the score and then advances the saved stage by one. The checks are independent ifs, but
	/// stage does not change inside them, so at most one matches; 9 leads to 99 (endless), and 99
	/// is left as it is.
	/// </summary>
	void RewardLevelCleared (){
		stage = PlayerPrefs.GetInt ("Stage");
		if(sc != "HELL"){
			if(stage == 9){
				completedEverythingPopUp.SetActive (true);
			}else{
				stgClearedPopUp.SetActive (true);
			}
			int reward = 15000 * stage;
			stgClearedPointsTxt.text = "Stage Cleared! " + '\n' + "+ " + reward.ToString ();
			PlayerPrefs.SetInt ("Points", PlayerPrefs.GetInt ("Points") + reward);
			lb.AddNewScore (PlayerPrefs.GetString ("Nickname"), score, stage);
			UpdateStageText ();
		}
		if(sc == "HELL"){
			// Clearing HELL sets LoadedHell, which stops NewLevel from offering the hell popup
			// again, and sets IsPremium.
			PlayerPrefs.SetInt ("LoadedHell", 1);
			PlayerPrefs.SetInt ("IsPremium", 1);
			hellClearedMenu.SetActive (true);
		}
		if(stage == 1){
			PlayerPrefs.SetInt ("Stage", 2);
		}
		if(stage == 2){
			PlayerPrefs.SetInt ("Stage", 3);
		}
		if(stage == 3){
			PlayerPrefs.SetInt ("Stage", 4);
		}
		if(stage == 4){
			PlayerPrefs.SetInt ("Stage", 5);
		}
		if(stage == 5){
			PlayerPrefs.SetInt ("Stage", 6);
		}
		if(stage == 6){
			PlayerPrefs.SetInt ("Stage", 7);
		}
		if(stage == 7){
			PlayerPrefs.SetInt ("Stage", 8);
		}
		if(stage == 8){
			PlayerPrefs.SetInt ("Stage", 9);
		}
		if(stage == 9){
			PlayerPrefs.SetInt ("Stage", 99);
		}
	}

	/// <summary>
	/// Random.Range(1, 10) yields 1 to 9, so each of the nine stage scenes has an equal chance.
	/// </summary>
	public void LoadRandomScene(){
		int t = Random.Range (1, 10);
		if(t == 1){
			SceneManager.LoadScene ("Desert");
		}
		if(t == 2){
			SceneManager.LoadScene ("Forest");
		}
		if(t == 3){
			SceneManager.LoadScene ("UnderTheSea");
		}
		if(t == 4){
			SceneManager.LoadScene ("Mountains");
		}
		if(t == 5){
			SceneManager.LoadScene ("Egypt");
		}
		if(t == 6){
			SceneManager.LoadScene ("StarryAsia");
		}
		if(t == 7){
			SceneManager.LoadScene ("DawningCity");
		}
		if(t == 8){
			SceneManager.LoadScene ("Netherland");
		}
		if(t == 9){
			SceneManager.LoadScene ("Graveyard");
		}
	}

	/// <summary>
	/// In HELL the stage text is left unchanged.
	/// </summary>
	void UpdateStageText(){
		if(sc != "HELL" && stage != 99){
			stageTxt.text = "Stage " + stage + " - " + stageSubT;
		}
		if(sc != "HELL" && stage == 99){
			stageTxt.text = "Endless Mode";
		}
	}

	/// <summary>
	/// Halves the saved points with integer division (7 becomes 3) and then leaves HELL through
	/// THANKS_SATAN.
	/// </summary>
	public void LostHellButton(){
		int points = PlayerPrefs.GetInt ("Points");
		if(points > 0){
			PlayerPrefs.SetInt ("Points", points / 2);
		}
		THANKS_SATAN ();
	}

	/// <summary>
	/// In HELL only the hell popup is shown. Elsewhere ctr.gameOver and newStage make the rest run
	/// at most once. It records the score, raises HighScore if beaten and adds the score to Points.
	/// </summary>
	public void GameOver(){
		if(sc == "HELL"){
			hellGOPopUp.SetActive (true);
		}
		if(ctr.gameOver == false && newStage == false && sc != "HELL"){
			am.PlaySimpleAd();
			ctr.gameOver = true;
			goMenu.SetActive (true);
			lb.AddNewScore (PlayerPrefs.GetString ("Nickname"), score, stage);
			int hs = PlayerPrefs.GetInt ("HighScore");
			int points = PlayerPrefs.GetInt ("Points");
			if(hs < score){
				PlayerPrefs.SetInt ("HighScore", score);
				hs = PlayerPrefs.GetInt ("HighScore");
			}
			PlayerPrefs.SetInt ("Points", points + score);
			scoreTM.text = "Score: " + score.ToString ();
			highscore.text = "HighScore: " + PlayerPrefs.GetInt ("HighScore").ToString ();
		}
	}

	/// <summary>
	/// Adds the score to Points and fills the cleared-stage menu. The high score text shows the
	/// larger of the saved HighScore and the score, without saving it.
	/// </summary>
	public void UpdateStageMenuTexts(){
		int hs = PlayerPrefs.GetInt ("HighScore");
		int points = PlayerPrefs.GetInt ("Points");
		PlayerPrefs.SetInt ("Points", points + score);
		stgScoreTxt.text = "Score: " + score.ToString ();
		if(hs <= score){
			stgHighScoreTxt.text = "Highscore: " + score.ToString ();
		}else{
			stgHighScoreTxt.text = "Highscore: " + hs.ToString ();
		}
		shopPointsTxt.text = "Points: " + PlayerPrefs.GetInt ("Points").ToString ();
		str.stageM = true;
	}

	/// <summary>
	/// Any stage value without a spawner spawns nothing. noObst is cleared afterwards, so the next
	/// NewLevel moves obstacles again.
	/// </summary>
	void CreateMoreObstacles(int stg){
		if(stg == 1){
			SpawnStage1 ();
		}
		if(stg == 2){
			SpawnStage2();
		}
		if(stg == 3){
			SpawnStage3();
		}
		if(stg == 4){
			SpawnStage4();
		}
		if(stg == 5){
			SpawnStage5();
		}
		if(stg == 6){
			SpawnStage6();
		}
		if(stg == 7){
			SpawnStage7();
		}
		if(stg == 8){
			SpawnStage8();
		}
		if(stg == 9){
			SpawnStage9();
		}
		if (stg == 99){
			SpawnEndless();
		}
		if(stg == 666){
			SpawnHell ();
		}
		noObst = false;
		damageM.text = "Damage: " + bns.damageMultiplier.ToString ();
	}

	/// <summary>
	/// Random.Range(0, 9) yields 0 to 8. Values 0 to 6 spawn an obstacle with (r + 1) × count +
	/// damageMultiplier hit points, and 7 or 8 leave the slot empty. With count 4, multiplier 2 and
	/// r 3: 4 × 4 + 2 = 18.
	/// </summary>
	private void SpawnEndless(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range (0, 9);
			if(r == 0){
				os.hitPoints = 1 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 1){
				os.hitPoints = 2 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 2){
				os.hitPoints = 3 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 3){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 4){
				os.hitPoints = 5 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 5){
				os.hitPoints = 6 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
			else if(r == 6){
				os.hitPoints = 7 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage1(){
		// The first two rounds use count alone, without the damage multiplier. From count 3 on,
		// only half of the slots fill, with count + multiplier or 2 × count + multiplier.
		if(count < 3){
			for(int i = 0; i < spawnPos.Length; i++){
				// r is 0 to 5. 0 to 2 give count, 3 or 4 give 2 × count, and 5 leaves the slot
				// empty.
				int r = Random.Range (0, 6);
				if(r == 0 || r == 1 || r == 2){
					os.hitPoints = 1 * count;
					Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
				}
				else if(r == 3 || r == 4){
					os.hitPoints = 2 * count;
					Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
				}
			}
		}else{
			for(int i = 0; i < spawnPos.Length; i++){
				int r = Random.Range (0, 6);
				if(r == 0 || r == 1){
					os.hitPoints = 1 * count + bns.damageMultiplier;
					Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
				}
				else if(r == 2){
					os.hitPoints = 2 * count + bns.damageMultiplier;
					Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
				}
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage2(){
		for(int i = 0; i < spawnPos.Length; i++){
			// r is 0 to 11. 0 to 2 give factor 1, 3 to 6 factor 2, 7 or 8 factor 3, and 9 to 11
			// leave the slot empty.
			int r = Random.Range (0, 12);
			if(r < 3){
				os.hitPoints = 1 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r >= 3 && r < 7){
				os.hitPoints = 2 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r >= 7 && r < 9){
				os.hitPoints = 3 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage3(){
		for(int i = 0; i < spawnPos.Length; i++){
			// r is 0 to 3, with factors 2, 3 and 4; r 3 leaves the slot empty.
			int r = Random.Range (0, 4);
			if(r == 0){
				os.hitPoints = 2 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 3 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage4(){
		for(int i = 0; i < spawnPos.Length; i++){
			// r is 0 to 12. 0 or 1 give factor 2, 2 to 4 factor 3, 5 to 10 factor 4, and 11 or 12
			// leave the slot empty.
			int r = Random.Range (0, 13);
			if(r < 2){
				os.hitPoints = 2 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r >= 2 && r <= 4){
				os.hitPoints = 3 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r > 4 && r <= 8){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r > 8 & r < 11){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage5(){
		for(int i = 0; i < spawnPos.Length; i++){
			// Stages 5 to 9 share one pattern: r is 0 to 4, r 0 to 3 use factors from stage - 2 to
			// stage + 1, and r 4 leaves the slot empty. Here the factors are 3 to 6.
			int r = Random.Range(0, 5);
			if(r == 0){
				os.hitPoints = 3 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 5 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 3){
				os.hitPoints = 6 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage6(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range(0, 5);
			if(r == 0){
				os.hitPoints = 4 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 5 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 6 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 3){
				os.hitPoints = 7 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage7(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range(0, 5);
			if(r == 0){
				os.hitPoints = 5 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 6 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 7 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 3){
				os.hitPoints = 8 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage8(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range (0, 5);
			if(r == 0){
				os.hitPoints = 6 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 7 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 8 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 3){
				os.hitPoints = 9 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	private void SpawnStage9(){
		for(int i = 0; i < spawnPos.Length; i++){
			int r = Random.Range (0, 5);
			if(r == 0){
				os.hitPoints = 7 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 1){
				os.hitPoints = 8 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 2){
				os.hitPoints = 9 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}else if(r == 3){
				os.hitPoints = 10 * count + bns.damageMultiplier;
				Instantiate (obst, spawnPos [i].transform.position, Quaternion.identity);
			}
		}
		ctr.canControl = true;
	}

	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, so 20 of 100 values spawn a bonus: a 20% chance per
	/// round.
	/// </summary>
	void TryBonus(){
		int r = Random.Range (0, 100);
		if(r >= 80){
			SpawnBonus ();
		}
	}

	/// <summary>
	/// Each of the six bonus prefabs b1 to b6 has a 1 in 6 chance and appears at bonusSpawn.
	/// </summary>
	void SpawnBonus(){
		int r = Random.Range (0, 6);
		if(r == 0){
			Instantiate (b1, bonusSpawn.transform.position, Quaternion.identity);
		}else if(r == 1){
			Instantiate (b2, bonusSpawn.transform.position, Quaternion.identity);
		}
		else if(r == 2){
			Instantiate (b3, bonusSpawn.transform.position, Quaternion.identity);
		}
		else if(r == 3){
			Instantiate (b4, bonusSpawn.transform.position, Quaternion.identity);
		}
		else if(r == 4){
			Instantiate (b5, bonusSpawn.transform.position, Quaternion.identity);
		}
		else if(r == 5){
			Instantiate (b6, bonusSpawn.transform.position, Quaternion.identity);
		}
	}
}
