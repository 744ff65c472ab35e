/*
 * Exercises the game's web requests, page script calls, metrics pushes and saved prefs against the
 * host's web server table and page stubs. Run starts a request and steps host frames until it
 * finishes, and fails after 60 frames. Start resets the server table, signs in a default page user
 * and clears WebPage.calls, the list of script strings the game sent to the page. Nested request
 * subclasses change how a single request is built or parsed. Later tests load real scenes and read
 * the tracker calls pushed, or reload prefs to mimic a new run.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OnlineTests {
	/// <summary>
	/// At most 60 frames are stepped; a request still unfinished then fails the assertion.
	/// </summary>
	static void Run<T>(Request<T> r) {
		r.Start();
		for (int i = 0; i < 60 && !r.finished; i++) Host.Frame();
		Assert.True(r.finished);
	}

	static void Start() {
		Program.Start();
		WebServer.ResetTable();
		// Page user 2001 is the uid the score tests submit and expect to find on the board.
		WebPage.user = new WebUser("2001", "Sam Player", "Sam");
		WebPage.calls.Clear();
	}

	/// <summary>A cheat replaying the signature of another score.</summary>
	class ForgedSubmit : SubmitScoreRequest {
		/// <summary>
		/// The base arguments carry score 99, but the form sends a signature hashed from score 46,
		/// so the server must refuse the mismatch.
		/// </summary>
		public ForgedSubmit() : base("2001", 99, 1) {}

		protected override WWW CreateRequest() {
			var form = new WWWForm();
			form.AddField("uid", "2001");
			form.AddField("score", 99);
			form.AddField("level", 1);
			form.AddField("signature", Support.GetHash("2001" + 46 + 1));
			return new WWW(Support.absoluteAddress + "scripts/submit.php", form);
		}
	}

	[Fact]
	public void SubmittedAndSavedScoresShowOnBoardForgedOneIsRefused() {
		Start();
		// A correctly signed 46 at level 1 succeeds and the forged 99 fails, so Sam sits second
		// with 46 between two seeded players.
		var submit = new SubmitScoreRequest("2001", 46, 1);
		Run(submit);
		Assert.Equal(ServerResponse.Success, submit.result);
		var forged = new ForgedSubmit();
		Run(forged);
		Assert.Equal(ServerResponse.Failure, forged.result);
		var board = new HighscoreRequest(1, 0, 5);
		Run(board);
		Assert.Equal(new[] { "Alex Stone", "Sam Player", "Bea Marsh" }, board.result.Take(3).Select(e => e.player.name));
		Assert.Equal(new[] { 1, 2, 3 }, board.result.Take(3).Select(e => e.rank));
		Assert.Equal(46, board.result[1].score);
		// Saving 50 moves Sam to first place on a fresh board request.
		var save = new SaveRequest(50, 1, 0, new[] { 1, 2 }, "2001");
		Run(save);
		Assert.True(save.result);
		board = new HighscoreRequest(1, 0, 5);
		Run(board);
		Assert.Equal("Sam Player", board.result[0].player.name);
		Assert.Equal(50, board.result[0].score);
	}

	[Fact]
	public void ResultLogsInSubmitsTheRunThenBoardSkipsABadEntryAndPagesWhereAPageIs() {
		Start();
		// A user with no first name submits 46 first, giving the board an entry the printer has to
		// skip.
		WebPage.user = new WebUser("2002", "No First Name", null);
		Run(new SubmitScoreRequest("2002", 46, 1));
		WebPage.user = new WebUser("2001", "Sam Player", "Sam");
		// The run kept 45 coins.
		Host.Build(() => Scenes.Obj("Scoring").AddComponent<Scoring>());
		Host.Frame();
		Scoring.Reset();
		Scoring.AddCoin(45);
		GameEvents.OnGameStateEvent(GameEventType.CheckPointReached);
		Application.LoadLevel(Scenes.Result);
		Host.Frame();
		var play = new PlayScript(TextWriter.Null);
		var printer = (LeaderboardPrinter)Object.FindObjectOfType(typeof(LeaderboardPrinter));
		// Runs one PlayScript command and then waits 1 s. It returns the first word, the rank, of
		// each shown line, followed by each button's mode and whether it can be selected.
		System.Func<string, string> page = cmd => {
			play.Run(new[] { cmd, "wait 1" });
			var buttons = printer.board.GetComponentsInChildren<LeaderboardButton>().Select(b => b.mode + (b.allowSelect ? " on" : " off"));
			return string.Join(",", printer.shown.Split('\n').Select(l => l.Split(' ')[0])) + " " + string.Join(" ", buttons);
		};
		// The first page shows ranks 1, 3, 4, 5 because rank 2 is the skipped entry, and Sam's 45
		// is on the second line.
		Assert.Equal("1,3,4,5 Prev off Next on", page("wait 1"));
		Assert.Contains("FBS.login('Log in to save your score', 'Log in', 'Cancel', gameObject, callback)", WebPage.calls);
		Assert.All(printer.shown.Split('\n'), l => Assert.Contains("[ 8x8]", l));
		Assert.EndsWith("Sam Player 45", printer.shown.Split('\n')[1]);
		Assert.Equal("6,7,8,9,10 Prev on Next on", page("click LeaderboardNext"));
		// Next on the last page keeps ranks 11 to 14 with Next off, and Prev walks back page by
		// page.
		Assert.Equal("11,12,13,14 Prev on Next off", page("click LeaderboardNext"));
		Assert.Equal("11,12,13,14 Prev on Next off", page("click LeaderboardNext"));
		Assert.Equal("6,7,8,9,10 Prev on Next on", page("click LeaderboardPrev"));
		Assert.Equal("1,3,4,5 Prev off Next on", page("click LeaderboardPrev"));
	}

	/// <summary>A page request of another result type, answered through the page's login.</summary>
	class UidRequest : JSRequest<string> {
		protected override string CreateRequest() {
			// The script sends the page's login answer back to this request's game object and its
			// OnJSResponse method.
			return "var gameObject = '" + gameObject.name + "'; var callback = 'OnJSResponse'; FBS.login('', '', '', gameObject, callback);";
		}

		/// <summary>
		/// Returns the raw message, so the test can check the JSON the page sent.
		/// </summary>
		protected override string ParseResponse(string message) { return message; }
	}

	[Fact]
	public void LoginGivesNullWhenCancelledElseThePageUserAlongsideARequestOfAnotherType() {
		Start();
		// With no page user the login counts as cancelled and its result is null.
		WebPage.user = null;
		var cancelled = new FB_LoginRequest(Localization.GetTranslator());
		Run(cancelled);
		Assert.Null(cancelled.result);
		WebPage.user = new WebUser("2001", "Sam Player", "Sam");
		// Both request types at their first request of a run.
		foreach (var t in new[] { typeof(JSRequest<Person>), typeof(JSRequest<string>) })
			t.GetField("lastId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		// other stays pending while login runs, and each must receive its own answer.
		var other = new UidRequest();
		other.Start();
		var login = new FB_LoginRequest(Localization.GetTranslator());
		Run(login);
		Assert.StartsWith("{\"uid\":\"2001\"", other.result);
		Person me = login.result;
		Assert.Equal(new[] { "2001", "Sam Player", "Sam" }, new[] { me.id, me.name, me.firstName });
		// The picture arrives a frame later: 8 pixels wide after 0.1 s, by which point no request
		// objects remain under JavaScript Requests.
		PlayScript.Frames(0.1f);
		Assert.Equal(8, me.picture.width);
		Assert.Equal(0, GameObject.Find("JavaScript Requests").transform.childCount);
	}

	/// <summary>Reads back the upgrades list as a save joins it.</summary>
	class UpgradesRead : Request<int[]> {
		protected override IEnumerator DoHandle() {
			// The test expects joining no upgrades and parsing the result back to give an empty
			// array.
			result = ParseInts(JoinInts(new int[0]));
			yield break;
		}
	}

	[Fact]
	public void NoUpgradesJoinedReadBackAsNone() {
		Start();
		var read = new UpgradesRead();
		Run(read);
		Assert.Empty(read.result);
	}

	[Fact]
	public void SceneLoadCheckpointCoinAndDeathEachPushOneEscapedEvent() {
		Start();
		Checkpoint checkpoint = null;
		CoinPickup coin = null;
		CharacterEvents hero = null;
		Metrics.Reset();
		// A scene built in code holds a checkpoint with ordering 2, coin 7, a tagged hero with a
		// death metric, and a scene-load metric whose name contains an apostrophe.
		Host.Build(() => {
			checkpoint = Scenes.Obj("Checkpoint").AddComponent<Checkpoint>();
			checkpoint.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			checkpoint.respawnPosition = checkpoint.transform;
			checkpoint.ordering = 2;
			coin = Scenes.Obj("Coin", null, "Coin").AddComponent<CoinPickup>();
			coin.id = 7;
			hero = Scenes.Obj("Hero", null, "PlayerCharacter").AddComponent<CharacterEvents>();
			hero.gameObject.AddComponent<MetricsPlayerDeathEvent>().playerEvents = hero;
			Scenes.Obj("Load").AddComponent<MetricsSceneLoadEvent>().sceneName = "Hero's path";
			Scenes.LevelMetrics();
		});
		Host.Frame();
		Collider body = hero.gameObject.AddComponent<BoxCollider>();
		// SendMessage calls the trigger handlers with the hero's collider, as if the hero had
		// walked in.
		checkpoint.SendMessage("OnTriggerEnter", body);
		coin.SendMessage("OnTriggerEnter", body);
		hero.deathEvent.Invoke(new DamageInfo(DamageType.falling, 100, null));
		string[] pushed = WebPage.calls.ToArray();
		// Five pushes: two scene loads in either order, with the apostrophe escaped as \', then
		// checkpoint, coin and death in the order they were fired.
		Assert.Equal(5, pushed.Length);
		Assert.Contains(pushed, c => c.StartsWith("googleTracker.push(['_trackEvent', 'UnityEvent', 'Scene loaded', 'Game scene', "));
		Assert.Contains(pushed, c => c.StartsWith("googleTracker.push(['_trackEvent', 'UnityEvent', 'Scene loaded', 'Hero\\'s path', "));
		Assert.Equal(new[] {
			"googleTracker.push(['_trackEvent', 'UnityEvent', 'Checkpoint reached', 'checkpoint 2'])",
			"googleTracker.push(['_trackEvent', 'UnityEvent', 'Picked up coin', 'Coin 7', 1])",
			"googleTracker.push(['_trackEvent', 'UnityEvent', 'Player died', 'Killed by a deadly drop', 1])" }, pushed.Skip(2));
	}

	[Fact]
	public void VictoryPushesGameFinishedWithTheCoinsKept() {
		Start();
		Scoring.Reset();
		MinotaurPhase.Reset();
		RespawnManager.Reset();
		Application.LoadLevel(Scenes.Level);
		// 4 s into the level the minotaur phase is started and killed; 2.5 s later victory runs
		// and Game finished is pushed with 0 coins, since Scoring was reset and none were
		// collected.
		PlayScript.Frames(4);
		((MinotaurPhase)Object.FindObjectOfType(typeof(MinotaurPhase))).ActivatePhase(null);
		PlayScript.Frames(2.5f);
		GameEvents.OnGameStateEvent(GameEventType.MinotaurDead);
		PlayScript.Frames(2.5f);
		Assert.True(((VictoryPhase)Object.FindObjectOfType(typeof(VictoryPhase))).running);
		Assert.Contains("googleTracker.push(['_trackEvent', 'UnityEvent', 'Checkpoint reached', 'Game finished', 0])", WebPage.calls);
	}

	[Fact]
	public void ChosenCharacterIsReadBackNextRunOrOnImportAndTamperedPrefsGiveTheDefault() {
		Start();
		// Prefs are kept in a temp file so NewRun can read them again.
		PlayerPrefs.Host_path = Path.Combine(Path.GetTempPath(), "online-tests-prefs.json");
		PlayerPrefs.DeleteAll();
		// Empty prefs give Perseus; after the next character, Andromeda, is chosen, it is read
		// back on the next run.
		NewRun();
		Assert.Equal(CharacterId.PERSEUS, CharacterSelection.selectedCharacter.id);
		((CharacterSelection)Object.FindObjectOfType(typeof(CharacterSelection))).NextCharacter();
		NewRun();
		Assert.Equal(CharacterId.ANDROMEDA, CharacterSelection.selectedCharacter.id);
		// Data exported, another character chosen, then the data imported again.
		string exported = EncryptedPrefs.GetData();
		((CharacterSelection)Object.FindObjectOfType(typeof(CharacterSelection))).NextCharacter();
		// Importing the data exported before the change brings Andromeda back once the title
		// reloads.
		EncryptedPrefs.SetData(exported);
		Application.LoadLevel(Scenes.Title);
		Host.Frame();
		Assert.Equal(CharacterId.ANDROMEDA, CharacterSelection.selectedCharacter.id);
		// A tampered _ep value does not load, and the default Perseus returns.
		PlayerPrefs.SetString("_ep", "_lastchar_|Hands|");
		NewRun();
		Assert.Equal(CharacterId.PERSEUS, CharacterSelection.selectedCharacter.id);
	}

	/// <summary>The next run of the program: prefs read again from the file, EncryptedPrefs not yet loaded, title loaded.</summary>
	static void NewRun() {
		// Clearing the private loaded flag makes EncryptedPrefs read its data again, as a fresh
		// process would.
		typeof(EncryptedPrefs).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayerPrefs.Host_Reload();
		Application.LoadLevel(Scenes.Title);
		Host.Frame();
	}
}
