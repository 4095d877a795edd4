/*
 * Runs a scene around a car assembled from the scene's Artifact object. Start builds the car,
 * hides the Artifact and queues placement at the first start position. Update then walks a step
 * machine once per frame: READY wires the camera and health bar, START hides the loading screen,
 * and INBATTLE feeds the player's forward speed to the info panel and returns to the Build scene
 * on Escape. OnDisable shows the Artifact again. The remaining helpers build player or opponent
 * cars from stored block data through BlockStore and CarAssembler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TryRunController : MonoBehaviour {
	private GameObject camera;
	
	private GameObject artifact;

	private GameObject playerCar;
	private GameObject opponentCar;

	private CarController playerCarController;

	[HideInInspector]
	public STEP step = STEP.NONE;
	public enum STEP {
		NONE = -1,
		READY,
		START,
		INBATTLE,
		END,
		RESULT
	};
	
	private Slider playerHealthBar;
	private bool isShadowOn = false;
	
	List<Transform> carObjects = new List<Transform>();
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		//리소스 유닌
		Resources.UnloadUnusedAssets ();
		
		MonoSingleton<UILoadingManager>.Instance.Show ();
		
		playerHealthBar = MonoInstance<UIPlayerHealthBar>.Instance.gameObject.GetComponent<Slider> ();

		artifact = GameObject.Find ("Artifact");

		if (artifact) {
			playerCar = CarAssembler.Assemble(artifact, true, false);
			
			playerCarController = playerCar.GetComponent<CarController>();
			
			artifact.SetActive(false);
			
			ResetCar ();
		}
		
		step = STEP.READY;
	}
	
	private void ShadowOn () {
		Light[] lights = FindObjectsOfType<Light>();
		foreach(Light light in lights) {
			// Applies the current flag before flipping it, so the first call turns shadows off and
			// the second sets hard shadows.
			if (isShadowOn) {
				light.shadows = LightShadows.Hard;
			}
			else {
				light.shadows = LightShadows.None;
			}
		}
		
		isShadowOn = !isShadowOn;
	}

	// Update is called once per frame
	void Update () {
		switch (step) {
		case STEP.READY:
			// Without an Artifact there is no player car to follow.
			if (playerCar != null) {
				SetupCamera();
				SetupHealthBar();
			}
			
			step = STEP.START;
			break;
		case STEP.START:
			MonoSingleton<UILoadingManager>.Instance.Hide ();
			
			step = STEP.INBATTLE;
			break;
		case STEP.INBATTLE:
			float playerSpeed = 0f;
			
			if (playerCar != null && playerCar.activeSelf){
				// Speed stays 0 while the car is missing or inactive.
				playerSpeed = playerCarController.CurrentForwardSpeed;
			}
			
			if (MonoInstance<UIBattleInfoPanelManager>.HasInstance) {
				MonoInstance<UIBattleInfoPanelManager>.Instance.PlayerSpeed = playerSpeed;
			}

			if (Input.GetKeyDown (KeyCode.Escape)) {
				GoToBuild();
			}
			break;
		case STEP.END:
			break;
		case STEP.RESULT:
			break;
		}
	}

	void OnDisable () {
		if (artifact) {
			artifact.SetActive(true);
		}
	}

	public void GoToBuild() {
		Application.LoadLevel("Build");
	}
	
	public void ResetCar () {
		Vector3 pos = MonoInstance<BattleStartPositions>.Instance.positions[0].position;
		
		PlaceCar(playerCar.transform, pos, Quaternion.identity);
	}
	
	private void SetupCamera () {
		CarManager carManager = playerCar.GetComponent<CarManager>();
		
		CarSmoothFollow carFollow = Camera.main.gameObject.GetComponent<CarSmoothFollow> ();
		
		if (carFollow) {
			carFollow.SetTarget (playerCar.transform);
			carFollow.MoveToTarget();
		}
		
		FollowOrbit orbit = Camera.main.GetComponent<FollowOrbit>();
		
		if (orbit) {
			// Orbit distance grows with the car's size: size (2, 1, 4) has magnitude about 4.58,
			// giving 6.29, with limits of 3.15 and 18.87.
			float distance = carManager.size.magnitude / 2f + 4f;
			
			orbit.target = carManager.centerOfCar;
			orbit.distance = distance;
			orbit.distanceMin = distance / 2f;
			orbit.distanceMax = distance * 3f;
		}
	}
	
	private void SetupHealthBar() {
		DamageManager playerDamageManager = playerCar.GetComponent<DamageManager>();
		playerHealthBar.GetComponent<UIHealthValueListener>().Listen(playerDamageManager);
	}
	
	private void PlaceCar(Transform car) {
		// Keeps the car's current heading but moves it to the world origin.
		var orientation = Quaternion.LookRotation(car.forward);
		PlaceCar (car, Vector3.zero, orientation);
	}
	
	private void PlaceCar(Transform car, Vector3 pos, Quaternion rot) {
		StartCoroutine (_PlaceCar (car, pos, rot));
	}
	
	private IEnumerator _PlaceCar (Transform car, Vector3 pos, Quaternion rot)
	{
		// Placement is deferred until the end of the current frame, so a caller such as Start
		// returns before the car moves.
		yield return new WaitForEndOfFrame ();			
		car.GetComponent<CarController> ().Place (pos, rot);
	}
	
	private void CreateDummyPlayer () {
		string carName = "SimpleSmallCar2";
		CreatePlayerByName(carName);
	}
	
	private void CreateDefaultPlayer () {
		// Uses the first stored build entry, so the list must not be empty.
		CarEntity entity = MonoSingleton<BuildDataDataManager>.Instance.GetAll()[0];
		
		List<SerializedCar> items = BlockStore.DeserializeWithDecomporessionFromByteArray(entity.data);
		
		CreatePlayer(items);
	}
	
	private void CreatePlayerByName(string carName) {
		
		TextAsset textAsset = MonoInstance<BuildTemplatesMaster>.Instance.GetOneByName(carName);
		
		List<SerializedCar> items = BlockStore.LoadByteArrayFromTextAsset(textAsset);
		
		CreatePlayer(items);
		
	}
	
	private void CreatePlayer (List<SerializedCar> items) {
		// The blocks are first built under a temporary object and assembled into a new car. The
		// temporary object is then destroyed, which Unity carries out at the end of the frame.
		var go = new GameObject();
		BlockStore.MakeObject(items, go.transform, MonoInstance<BlockSet>.Instance);
		
		GameObject buildCar = CarAssembler.Assemble(go, true, false);
		
		buildCar.name = "Player";
		
		playerCar = buildCar;
		playerCarController = buildCar.GetComponent<CarController>();
		
		GameObject.Destroy(go);
	}
	
	private void CreateOpponent () {
		string carName = "MyFirstCarBlue";
		
		TextAsset textAsset = MonoInstance<BuildTemplatesMaster>.Instance.GetOneByName(carName);
		
		List<SerializedCar> items = BlockStore.LoadByteArrayFromTextAsset(textAsset);
		
		var go = new GameObject();
		BlockStore.MakeObject(items, go.transform, MonoInstance<BlockSet>.Instance);
		
		// Same build path as CreatePlayer, but with false as the second Assemble argument and no
		// change to playerCar.
		opponentCar = CarAssembler.Assemble(go, false, false);
		
		opponentCar.name = "Opponent" + carName;
		GameObject.Destroy(go);
	}
	
	private void PlaceOpponentCar(Transform car) {
		// Start position 1 is used for the opponent, and 0 for the player.
		var pos = MonoInstance<BattleStartPositions>.Instance.positions[1].position;
		var orientation = Quaternion.identity;
		PlaceCar(car, pos, orientation);
		car.LookAt (playerCar.transform.position);
	}
	
}
