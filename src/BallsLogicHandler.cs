/*
 * Runs one launch round of a ball game. Dragging the mouse downward from the resting ball aims an
 * arrow. Releasing fires that ball opposite to the drag, and a coroutine then spawns the remaining
 * balls from the same spot, taking them from the shared object pool. As balls land,
 * BallReachedBottom makes the first one the new resting ball, glides every ball to its x, and adds
 * up each ball's worth until the total equals the number launched, then notifies GameManager.
 * FirstBall stays null between launch and the first landing, and while it is null Update does no
 * aiming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallsLogicHandler : Singleton<BallsLogicHandler>
{
	private Vector3 beginPos;

	private Vector3 currentPos;

	/// <summary>
	/// Last drag vector in screen pixels. It is kept after the button is released, so the launch
	/// check on mouse-up reads the value from the last held frame.
	/// </summary>
	private Vector3 diff;

	private Vector3 rotation;

	public GameObject BallsParent;

	public Ball FirstBall;

	public GameObject ArrowObject;

	private Arrow cachedArrow;

	public bool CanDragAndRelease = false;

	public GameObject BallPrefab;

	/// <summary>
	/// Ball-count label, created once. It rides on FirstBall while the ball rests and is detached
	/// at launch.
	/// </summary>
	private TextMesh OnlyNumberOfTextUsed;

	public TextMesh NumberOfTextPrefab;

	public bool PickUpballActive = false;

	public int NumberOfAvailableBalls;

	/// <summary>
	/// Total worth launched this round. Landing is complete when ReachedBackToDownAfterRelease
	/// equals it.
	/// </summary>
	private int tempLastReleasedNumberOfBalls;

	private int numberOfReleasedBalls;

	/// <summary>
	/// Pickups gained since the last launch, shown in the "+n" popup. It is zeroed at launch and on
	/// reset.
	/// </summary>
	private int collectedNumberOfPickUpBalls;

	/// <summary>
	/// Countdown of balls still to spawn. It also feeds each spawned ball's name.
	/// </summary>
	private int tempNumberOfBalls;

	/// <summary>
	/// Sum of ExtraStrength over the balls landed since launch, so a merged ball counts for every
	/// ball it stands for.
	/// </summary>
	public int ReachedBackToDownAfterRelease;

	/// <summary>
	/// Below 100 it indexes BallColors. From 101 up it picks sprite selectedColor - 101.
	/// </summary>
	public int selectedColor = 0;

	public Color[] BallColors;

	public Sprite[] _ballSprites;

	public bool nowPickUpBallMovesToMainBall = false;

	public float waitTime;

	public bool canShowPickUpBallTextValue = false;

	public TextMesh CollectedBallTextObject;

	public TextMesh NumberOfNewBallsTextPrefab;

	public bool isCollectedBallCoroutineRunning = false;

	public List<GameObject> powerupObjectList = new List<GameObject>();

	/// <summary>
	/// Every ball taken from the pool and not yet given back.
	/// </summary>
	private List<Ball> instantiatedBalls = new List<Ball>();
	public AudioClip BallPlusSound;

	private void Start()
	{
		// Turns off Unity's logger for the whole app, so every Debug.Log here and in the ad
		// listeners prints nothing afterwards.
		Debug.unityLogger.logEnabled = false;
		cachedArrow = ArrowObject.GetComponent<Arrow>();
		ArrowObject.SetActive(value: false);
	}

	/// <summary>
	/// Creates the label, and a resting ball at y -7.2, only when they are missing. After
	/// ResetBallLogicHandler has nulled FirstBall, this makes a fresh ball and reuses the label.
	/// </summary>
	public void InitializeGameplay()
	{
		selectedColor = PlayerPrefs.GetInt("selectedColor");
		if (!OnlyNumberOfTextUsed)
		{
			OnlyNumberOfTextUsed = Object.Instantiate(NumberOfTextPrefab, Vector3.zero, Quaternion.identity);
		}
		if (!FirstBall)
		{
			FirstBall = InstantiateBallWithStrength(Vector3.up * -7.2f, Vector2.zero, 1);
		}
		OnlyNumberOfTextUsed.gameObject.SetActive(value: true);
		SetNumberOfAvailableBallsText();
		OnlyNumberOfTextUsed.transform.parent = FirstBall.transform;
		OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0f);

		Debug.Log(selectedColor);
	}

	public void DelayDragAndRelease()
	{
		CanDragAndRelease = true;
	}

	private void Update()
	{
		// Skips input while the game is paused, and between launch and the first landing, when
		// FirstBall is null.
		if (Time.timeScale == 0)
		{
			return;
		}
		if (!ArrowObject)
		{
			return;
		}
		if (!FirstBall)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) && CanDragAndRelease)
		{
			beginPos = Input.mousePosition;
			ArrowObject.transform.position = FirstBall.transform.position;
		}
		if (Input.GetMouseButton(0) && CanDragAndRelease && !PickUpballActive)
		{
			currentPos = Input.mousePosition;
			diff = currentPos - beginPos;
			ArrowObject.transform.position = FirstBall.transform.position;
			cachedArrow.SetPathInArrow(diff.magnitude);
			// Aiming needs more than 20 pixels of downward drag. A shorter or upward drag hides
			// the arrow, and the release below then does nothing.
			if (diff.y < -20f)
			{
				ArrowObject.SetActive(value: true);
				// A drag straight down (angle -90) turns the arrow by -90 degrees.
				rotation.z = Mathf.Atan2(currentPos.y - beginPos.y, currentPos.x - beginPos.x) * Mathf.Rad2Deg;
				ArrowObject.transform.eulerAngles = rotation;
			}
			else
			{
				ArrowObject.SetActive(value: false);
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			ArrowObject.SetActive(value: false);
		}
		if (Input.GetMouseButtonUp(0) && CanDragAndRelease && !PickUpballActive && !Singleton<GameManager>.Instance.IsDead && diff.y < -20f)
		{
			tempNumberOfBalls = NumberOfAvailableBalls;
			CanDragAndRelease = false;
			// Saved as the total expected back. With 10 available balls, the landings must add up
			// to 10.
			tempLastReleasedNumberOfBalls = tempNumberOfBalls;
			collectedNumberOfPickUpBalls = 0;
			// The ball flies opposite to the drag: dragging down-left sends it up-right.
			Vector2 normalized = -diff.normalized;
			FirstBall.Collider.enabled = true;
			FirstBall.Rigid.simulated = true;
			FirstBall.ExtraStrength = 1;
			FirstBall.ApplyForce(normalized);
			ReachedBackToDownAfterRelease = 0;
			// Detached so the label stays at the launch point and counts down there.
			OnlyNumberOfTextUsed.transform.parent = null;
			Singleton<GameManager>.Instance.DidReachBottom = false;
			StartCoroutine(Singleton<GameManager>.Instance.IncreaseTimerCoroutine());
			Vector3 startPositionForBallPrefab = FirstBall.transform.position;
			// Clearing FirstBall blocks aiming until BallReachedBottom assigns the first ball to
			// land.
			FirstBall = null;
			StartInstantiatingBalls(normalized, startPositionForBallPrefab);
		}
	}

	private void InitializeBall(Ball ball)
	{
		SpriteRenderer spriteRenderer = ball.GetComponent<SpriteRenderer>();
		// For example, 3 gives sprite 12 tinted BallColors[3], and 105 gives sprite 4 untinted. An
		// out-of-range value below 100 is reset to 0, and the field keeps that change.
		if (selectedColor < 100)
		{
			spriteRenderer.sprite = _ballSprites[12];
			if (selectedColor < 0 || selectedColor >= BallColors.Length)
			{
				selectedColor = 0;
			}
			spriteRenderer.color = BallColors[selectedColor];
		}
		else
		{
			spriteRenderer.sprite = _ballSprites[selectedColor - 101];
			spriteRenderer.color = Color.white;
		}
		spriteRenderer.enabled = true;
	}

	public Ball InstantiateBallWithStrength(Vector3 startPositionForBallPrefab, Vector2 direction, int ExtraStrength = 1, bool applyForceOnStart = false)
	{
		// Pooled balls keep their old state, so position, rotation, skin, direction and worth are
		// all set again here.
		Ball ball = Singleton<SimpleObjectPool>.Instance.RetrieveItem();
		ball.transform.position = startPositionForBallPrefab;
		ball.transform.rotation = Quaternion.identity;

		InitializeBall(ball);
		ball.transform.parent = BallsParent.transform;
		ball.name = "Ball " + tempNumberOfBalls;
		ball.travelDirection = Vector3.zero;
		ball.ExtraStrength = ExtraStrength;
		if (applyForceOnStart)
		{
			ball.ApplyForce(direction);
		}
		// Tracked so ResetBallLogicHandler can return it to the pool.
		instantiatedBalls.Add(ball);
		return ball;
	}

	public void SetNumberOfAvailableBallsText()
	{
		if (OnlyNumberOfTextUsed != null)
		{
			OnlyNumberOfTextUsed.color = Color.white;
			OnlyNumberOfTextUsed.text = "x" + NumberOfAvailableBalls;
		}
		else
		{
			Debug.Log("not setting text");
		}
	}

	public void StartInstantiatingBalls(Vector2 direction, Vector3 startPositionForBallPrefab)
	{
		nowPickUpBallMovesToMainBall = false;
		CanDragAndRelease = false;
		StartCoroutine(InstantiateAndGiveforceInDirection(direction, waitTime, startPositionForBallPrefab));
	}

	public IEnumerator InstantiateAndGiveforceInDirection(Vector2 direction, float waitTime, Vector3 startPositionForBallPrefab)
	{
		// Launching while the slide-to-launch hint is still shown also shows the lose alert, which
		// DisableAlertYouLoseObject hides 2 seconds later.
		if (Singleton<GameManager>.Instance.SlideToLaunchObject.activeInHierarchy)
		{
			Singleton<GameManager>.Instance.AlertYouLoseObject.SetActive(value: true);
			Invoke("DisableAlertYouLoseObject", 2f);
		}
		Singleton<GameManager>.Instance.SlideToLaunchObject.SetActive(value: false);
		canShowPickUpBallTextValue = false;
		Singleton<GameManager>.Instance.FirstGamePlayHelp.SetActive(value: false);
		// Minus one, because Update has already fired FirstBall.
		tempNumberOfBalls = NumberOfAvailableBalls - 1;
		numberOfReleasedBalls = 0;
		while (tempNumberOfBalls > 0)
		{
			yield return new WaitForSeconds(waitTime);
			// Shows the count before this spawn is subtracted.
			OnlyNumberOfTextUsed.text = "x" + tempNumberOfBalls;
			numberOfReleasedBalls++;
			int ExtraStrength = 1;
			// With fast forward on, one spawned ball can stand for mergedBallWorth balls. For
			// example, timescale 2 with 3 increments makes each ball worth 6 while at least 6
			// remain. The remainder spawns as balls worth 1 each.
			int mergedBallWorth = Singleton<GameManager>.Instance.FastForwardTimeScale * Singleton<GameManager>.Instance.FastForwardIncrements;
			if (tempNumberOfBalls >= mergedBallWorth && Singleton<GameManager>.Instance.FastForwardEnabled)
			{
				ExtraStrength = mergedBallWorth;
			}
			InstantiateBallWithStrength(startPositionForBallPrefab, direction, ExtraStrength, applyForceOnStart: true);
			// With 10 balls and a worth of 6, the 9 remaining spawn as one ball worth 6 plus three
			// worth 1. Adding the first ball gives 1+6+3 = 10, which matches
			// tempLastReleasedNumberOfBalls.
			tempNumberOfBalls -= ExtraStrength;
		}
		yield return null;
		// Cleared one frame after the last spawn.
		OnlyNumberOfTextUsed.text = "";
	}

	public void DisableAlertYouLoseObject()
	{
		Singleton<GameManager>.Instance.AlertYouLoseObject.SetActive(value: false);
	}

	public void SetTextAsCollectedPickUpBalls()
	{
		if (collectedNumberOfPickUpBalls > 0)
		{
			Vector3 position = OnlyNumberOfTextUsed.transform.position;
			// Only one popup shows at a time. Unity's overloaded == reports a destroyed popup as
			// null, so a new one can appear once the last has gone.
			if (CollectedBallTextObject == null)
			{
				CollectedBallTextObject = Object.Instantiate(NumberOfNewBallsTextPrefab, position + Vector3.up * 0.5f, Quaternion.identity);
				CollectedBallTextObject.text = "+" + collectedNumberOfPickUpBalls;
				StartCoroutine(CollectedBallsText(CollectedBallTextObject));
			}
		}
	}

	public IEnumerator CollectedBallsText(TextMesh tempText)
	{
		yield return new WaitForSeconds(0.001f);
		isCollectedBallCoroutineRunning = true;
		if (tempText != null)
		{
			if (isCollectedBallCoroutineRunning)
			{
				yield return new WaitForSeconds(0.001f);
				// Rises 1.1 units per second and fades alpha by 1 per second until it passes y
				// -4.7. A popup starting at y -5.8 takes one second.
				while (tempText.transform.position.y < -4.7f)
				{
					float a = Mathf.MoveTowards(tempText.color.a, 0f, 1f * Time.deltaTime);
					tempText.color = new Color(tempText.color.r, tempText.color.g, tempText.color.b, a);
					tempText.transform.position += Vector3.up * 1.1f * Time.deltaTime;
					yield return null;
				}
				yield return null;
			}
		}
		// Re-enables aiming, which Update blocks while PickUpballActive is true.
		PickUpballActive = false;
		isCollectedBallCoroutineRunning = false;
		if (tempText != null)
		{
			Object.Destroy(tempText.gameObject);
		}
	}

	public void BallReachedBottom(Ball ball)
	{
		// Checked before this ball's worth is added, so only the first ball of a round becomes
		// FirstBall.
		bool firstToLand = ReachedBackToDownAfterRelease == 0;
		if (firstToLand)
		{
			FirstBall = ball;
			// Every ball of this round glides to this x, because each glide reads it when it
			// starts.
			Singleton<GameManager>.Instance.CurrentXPositionForMonster = Singleton<GameManager>.Instance.Constrain(ball.transform.position, ball.Collider).x;
		}
		ball.Collider.enabled = false;
		ball.Rigid.simulated = false;
		StartCoroutine(MoveTowardsNewXPosition(ball, firstToLand));
		ReachedBackToDownAfterRelease += ball.ExtraStrength;
		// Worths 1, 6, 1, 1, 1 reach 10 on the last landing. The test is equality, so the sum has
		// to hit the launched total exactly.
		if (tempLastReleasedNumberOfBalls == ReachedBackToDownAfterRelease)
		{
			Singleton<GameManager>.Instance.AllBallsReachedBottom();
		}
	}

	public void ResetBallLogicHandler()
	{
		// Also stops the spawn loop, the glides and the timer coroutine, since all of them were
		// started on this component.
		StopAllCoroutines();
		instantiatedBalls.ForEach(delegate (Ball ball)
		{
			Singleton<SimpleObjectPool>.Instance.PutItemBack(ball);
		});
		instantiatedBalls.Clear();
		// Null, so the next InitializeGameplay spawns a new resting ball.
		FirstBall = null;
		if (CollectedBallTextObject != null)
		{
			Destroy(CollectedBallTextObject.gameObject);
		}
		powerupObjectList.ForEach(delegate (GameObject powerup)
		{
			Destroy(powerup);
		});
		powerupObjectList.Clear();
		collectedNumberOfPickUpBalls = 0;
	}

	public IEnumerator MoveTowardsNewXPosition(Ball ball, bool firstToLand)
	{
		Vector2 monsterPos = new Vector2(Singleton<GameManager>.Instance.CurrentXPositionForMonster, -7.2f);
		// Moves at 25 units per second and snaps into place once within 0.05.
		while (Vector2.Distance(ball.transform.position, monsterPos) > 0.05f)
		{
			ball.transform.position = Vector3.MoveTowards(ball.transform.position, monsterPos, 25f * Time.deltaTime);
			yield return null;
		}
		ball.transform.position = monsterPos;
		// The first ball stays out as FirstBall. Every other ball goes back to the pool.
		if (!firstToLand)
		{
			// Kept in instantiatedBalls until here, so a reset during the glide still pools it.
			instantiatedBalls.Remove(ball);
			Singleton<SimpleObjectPool>.Instance.PutItemBack(ball);
		}
	}

	public void SetupFirstBall(Vector3 position)
	{
		FirstBall.transform.position = position;
		// Only moves the ball down: a position above -7.2 is clamped to -7.2, and one below is
		// kept.
		if (FirstBall.transform.position.y > -7.2f)
		{
			ResetFirstBallYPosition();
		}
	}

	public void ResetFirstBallYPosition()
	{
		FirstBall.transform.position = new Vector3(FirstBall.transform.position.x, -7.2f, FirstBall.transform.position.z);
	}

	public void UpdateNumberOfAvailableBalls()
	{
		OnlyNumberOfTextUsed.text = "x" + NumberOfAvailableBalls;
	}

	public void AllowBallLogic()
	{
		OnlyNumberOfTextUsed.gameObject.SetActive(value: true);
		canShowPickUpBallTextValue = true;
		PickUpballActive = false;
		// Dragging turns back on 0.1 seconds later through Invoke, which finds DelayDragAndRelease
		// by name. A rename must update this string.
		Invoke("DelayDragAndRelease", 0.1f);
	}

	public void IncreaseBallCount()
	{
		// Counts toward both the total and this round's popup number.
		NumberOfAvailableBalls++;
		collectedNumberOfPickUpBalls++;
		Singleton<AudioManager>.Instance.PlayThisAudio(BallPlusSound , Singleton<AudioManager>.Instance.NumberOfCoinsBallPlusAudioSource, 1f);
	}

	public void BallsReachedBottom()
	{
		nowPickUpBallMovesToMainBall = true;
		ReachedBackToDownAfterRelease = 0;
		// Needs FirstBall, which BallReachedBottom sets on the first landing.
		OnlyNumberOfTextUsed.transform.parent = FirstBall.transform;
		OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0f);
		SetNumberOfAvailableBallsText();
		SetTextAsCollectedPickUpBalls();
	}
}
