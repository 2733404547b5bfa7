/*
 * Owns the game state machine. In Menu it collects sign-ins from the keyboard and controllers, and
 * five seconds after the first sign-in it spawns one prefab per signed-in player under a shared
 * anchor, then switches to Game. Other components read the static instance and its gameState, and
 * learn of a start, a death or game over through its events. PlayerDied and PlayerRevived keep the
 * alive count; when it reaches zero, the game-over screen shows DayCycle's day count and the scene
 * reloads three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ConsoleControllerInput;

/// <summary>
/// Sign-in record for one session. totalPlayers counts sign-ins, and totalPlayersAlive is copied
/// from it when play starts.
/// </summary>
public class Game
{
	public int totalPlayers;
	public int totalPlayersAlive;

	public bool Player1Active;
	public bool Player2Active;
	public bool Player3Active;
	public bool Player4Active;
}

public class GameController : MonoBehaviour
{
	public AudioClip fxStart;

	public delegate void GamePlayerDied ();
	public delegate void GameGameOver ();
	public delegate void GameGameStart (int player);

	public event GamePlayerDied OnPlayerDied;
	public event GameGameOver OnGameOver;
	public event GameGameStart OnGameStart;

	public static GameController instance;
	public GameState gameState;

	public GameObject playerAnchorObj;
	public GameObject Player1Obj;
	public GameObject Player2Obj;
	public GameObject Player3Obj;
	public GameObject Player4Obj;

	public GameObject menu;
	public Text Player1StartText;
	public Text Player2StartText;
	public Text Player3StartText;
	public Text Player4StartText;

	public GameObject gameOverObj;
	public Text gameOverText;

	private Game currentGame = new Game ();
	private float startGameTimer = 5f;
	/// <summary>
	/// This timer only counts down once someone has signed in, and later sign-ins do not reset it,
	/// so the game starts five seconds after the first sign-in.
	/// </summary>
	private float currentStartGameTimer = 5f;

	void Awake ()
	{
		instance = this;
		Application.runInBackground = true;

		Physics2D.gravity = new Vector3 (0f, -560f, 0f);
		Physics2D.IgnoreLayerCollision (10, 12, true);
	}

	void Start ()
	{
		menu.SetActive (true);
	}

	void Update ()
	{
		switch (gameState) {
		case GameState.Menu:
			MenuUpdate ();
			break;
		case GameState.Game:
			Restart ();
			break;
		case GameState.GameOver:
			break;
		}
	}

	void MenuUpdate ()
	{
		ListenPlayerStart ();

		if (currentGame.totalPlayers > 0) {
			if (currentStartGameTimer > 0f) {
				currentStartGameTimer -= Time.deltaTime;
			} else {
				// StartCoroutine runs RunStartGame up to its first yield straight away, and that
				// part already leaves the Menu state, so the coroutine starts only once.
				StartCoroutine (RunStartGame ());
			}
		}
	}

	IEnumerator RunStartGame ()
	{
		Debug.Log ("Starting Game");

		menu.SetActive (false);

		int playerOpenLine = 0;

		// StartGame is neither Menu nor Game, so during the staggered spawns neither sign-ins nor
		// the restart check run, and components that wait for Game stay idle.
		gameState = GameState.StartGame;

		yield return new WaitForSeconds (0.2f);

		if (currentGame.Player1Active) {
			playerOpenLine++;
			GameObject newObj = Instantiate (Player1Obj) as GameObject;
			newObj.transform.parent = playerAnchorObj.transform;

			yield return new WaitForSeconds (0.2f);
		}
		if (currentGame.Player2Active) {
			playerOpenLine++;
			GameObject newObj = Instantiate (Player2Obj) as GameObject;
			newObj.transform.parent = playerAnchorObj.transform;

			yield return new WaitForSeconds (0.2f);
		}
		if (currentGame.Player3Active) {
			playerOpenLine++;
			GameObject newObj = Instantiate (Player3Obj) as GameObject;
			newObj.transform.parent = playerAnchorObj.transform;

			yield return new WaitForSeconds (0.2f);
		}
		if (currentGame.Player4Active) {
			playerOpenLine++;
			GameObject newObj = Instantiate (Player4Obj) as GameObject;
			newObj.transform.parent = playerAnchorObj.transform;

			yield return new WaitForSeconds (0.2f);
		}
		currentGame.totalPlayersAlive = currentGame.totalPlayers;
		yield return new WaitForSeconds (1f);
		// Integer Random.Range excludes the upper bound, so three spawned players give 0, 1 or 2.
		playerOpenLine = Random.Range (0, playerOpenLine);
		if (OnGameStart != null) {
			OnGameStart (playerOpenLine);
		}
		gameState = GameState.Game;
	}

	void ListenPlayerStart ()
	{
		// Each slot signs in once, either from the keyboard (players 1 and 2) or from controller
		// A. The Active flag stops the two inputs from counting the same slot twice.
		if (Input.GetKeyDown (KeyCode.Space) && !currentGame.Player1Active) {
			currentGame.Player1Active = true;
			currentGame.totalPlayers += 1;
			Player1StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 1 signed in");
		}
		if (Input.GetKeyDown (KeyCode.RightShift) && !currentGame.Player2Active) {
			currentGame.Player2Active = true;
			currentGame.totalPlayers += 1;
			Player2StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 2 signed in");
		}
		if (ConsoleControllerInput.ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player1) && !currentGame.Player1Active) {
			currentGame.Player1Active = true;
			currentGame.totalPlayers += 1;
			Player1StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 1 signed in");
		}
		if (ConsoleControllerInput.ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player2) && !currentGame.Player2Active) {
			currentGame.Player2Active = true;
			currentGame.totalPlayers += 1;
			Player2StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 2 signed in");
		}
		if (ConsoleControllerInput.ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player3) && !currentGame.Player3Active) {
			currentGame.Player3Active = true;
			currentGame.totalPlayers++;
			Player3StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 3 signed in");
		}
		if (ConsoleControllerInput.ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player4) && !currentGame.Player4Active) {
			currentGame.Player4Active = true;
			currentGame.totalPlayers++;
			Player4StartText.text = "Ready!";
			audio.PlayOneShot (fxStart);
			Debug.Log ("Player 4 signed in");
		}
	}

	public void Restart ()
	{
		// Runs every frame in the Game state, and any of the four controllers can trigger the
		// reload.
		for (int i = 0; i < 4; i++) {
			// All three buttons held at once restart, in any order.
			if (ControllerInput.GetKey (ControllerKey.BumperLeft, (ControllerPlayer)i) &&
				ControllerInput.GetKey (ControllerKey.BumperRight, (ControllerPlayer)i) &&
				ControllerInput.GetKey (ControllerKey.Back, (ControllerPlayer)i)) {
				Application.LoadLevel ("Game");
			}
		}
	}

	public void PlayerDied ()
	{
		// At zero or below, OnGameOver fires instead of OnPlayerDied, so the last death raises
		// only the game-over event.
		currentGame.totalPlayersAlive--;

		//Players Died;
		if (currentGame.totalPlayersAlive <= 0) {
			if (OnGameOver != null) {
				OnGameOver ();
			}
			StartCoroutine (RunGameOver ());
		}
		else if (OnPlayerDied != null) {
			OnPlayerDied ();
		}
	}

	public void PlayerRevived ()
	{
		currentGame.totalPlayersAlive++;
	}

	IEnumerator RunGameOver ()
	{
		Debug.Log ("Game Over");
		gameState = GameState.GameOver;
		gameOverObj.SetActive (true);

		// The singular "Day" is used only when dayCount is 1.
		if (DayCycle.instance.dayCount == 1) {
			gameOverText.text = "You Survived " + DayCycle.instance.dayCount + " Day...";
		} else {
			gameOverText.text = "You Survived " + DayCycle.instance.dayCount + " Days!";
		}

		yield return new WaitForSeconds (3f);
		Application.LoadLevel ("Game");
	}
}
