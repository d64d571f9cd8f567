/*
 * Exchanges leaderboard data with a remote score service. Each request is a hand-built JSON string
 * posted as the form field "request", and each reply is parsed through JSONObject into the small
 * data classes further down. Start reads a device id and sends a device check; a successful reply
 * fills the player's name and email, marks the leaderboard initialized, and submits the stored
 * best score once. SubmitScore, fetchScore and fetchNextScore each need that flag, set the current
 * board, and start a coroutine that writes ranks, names and scores into a LeaderboardScreen's
 * rows. Static fields keep the shown rank window and the previous daily ranks between calls, so
 * paging builds on whatever the last fetch stored.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class VelrinorBoard : MonoBehaviour
{
	
	/// <summary>
	/// Read once in Start. Every public request method does nothing while this is empty.
	/// </summary>
	public static string deviceId = string.Empty;
	/// <summary>
	/// Sent as "gameid" and, joined with leaderBoard+1, as "request_id", so board 0 yields
	/// "YOUR_GAME_ID1".
	/// </summary>
	public static string Gameid = "YOUR_GAME_ID";
	public static string baseUrl ="https://scores.velrinor.example/velrinor";
	/// <summary>
	/// Rank of the last row shown; minPlayerIndex is the rank of the first. Both are reset to -1
	/// and 0 before each submit or fetch, and fetchNextScore pages from them.
	/// </summary>
	public static int maxPlayerIndex = -1;
	/// <summary>
	/// Set only when a device check or profile update reply carries a user name or an email.
	/// </summary>
	public static bool initializedLeaderboard = false;
	public static int minPlayerIndex = 0;
	/// <summary>
	/// Keeps the best score from being sent more than once per run after initialization.
	/// </summary>
	public static bool sentHighScoreToServer = false;

	public static string EmailId = string.Empty;
	public static string PlayerName = string.Empty;
	public string dailyRank = string.Empty;
	public float currentScore = 0;
	public static float bestScore = 0;

	/// <summary>
	/// Board selector: 0 uses the Chase rank fields and globalLeaderBoard1Rank, any other value
	/// uses the second board's fields.
	/// </summary>
	public int leaderBoard = 0;
	/// <summary>
	/// Requested rank range for fetchNextScore, recomputed from the shown window before each page
	/// request.
	/// </summary>
	public static int maxrank = 5;
	public static int minrank = 0;
	public LeaderboardScreen leaderboardScreen = null;

	/// <summary>
	/// Last daily rank text seen per board. Only the part before the first '/' is parsed as a
	/// number when measuring rank movement.
	/// </summary>
	public static string prevRankChase = string.Empty;
	public static string prevRankPursuit = string.Empty;
	public static string globalLeaderBoard1Rank = string.Empty;
	public static string globalLeaderBoard2Rank = string.Empty;
	/// <summary>
	/// Previous daily rank minus new daily rank, so moving from 12 to 9 stores 3. fetchNextScore
	/// reuses it to redraw the player's movement marker.
	/// </summary>
	public int rankDailyDifference=0;

	public static bool calledInitStart = false;

	public static VelrinorBoard instance;

	// Use this for initialization
	void Start ()
	{
		try{
			deviceId = gamePrefOldAndroid.getDeviceId ();
			
			// If reading the device id or starting the request throws, the id is cleared, so every
			// later request method skips its request. The public methods also call Start while
			// uninitialized, which resends the device check instead of doing the asked-for work.
			StartCoroutine (InitStart (new System.Uri(baseUrl + "/api/parse").ToString()));
		
		}catch(System.Exception){
			deviceId = string.Empty;
		}

	}

	/// <summary>
	/// Posts the device check and, on a successful reply, takes the profile values that unlock the
	/// other requests.
	/// </summary>
	private IEnumerator InitStart (string myUri)
	{

		calledInitStart = true;
		
		// The device id is URL-escaped before it goes into the JSON; the other values are inserted
		// as they are.
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
			+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\", \"device_info\":{ \"os\":\"wp\", \"osversion\": \""+ System.Environment.OSVersion.Version.ToString()  + "\",\"model\":\"GT-I9300\", \"isemulator\": false, \"gameversion\": \"1.0\", \"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" }, \"request\": { \"type\": \"check device Id\" } }}";
		
		WWWForm form = new WWWForm ();
		form.AddField ("request", postData);
		
		WWW www = new WWW (myUri,form);
		
		yield return www;
		
		string responseString = www.text;
		
		// Any exception while parsing is swallowed, so a malformed or failed reply leaves all
		// state as it was.
		try {
			if (responseString != null) {
				JSONObject _json = new JSONObject (responseString);
				responseDataClass _responseDataClass = new responseDataClass (_json);
				
				if (_responseDataClass != null && _responseDataClass.data != null) {
					// "0000" is the only reply code this code acts on; any other code is ignored.
					if (_responseDataClass.data.code.Equals("0000")) {
						
						if (_responseDataClass.userprofile != null) {

							if(_responseDataClass.userprofile.userName != null){
								PlayerName = _responseDataClass.userprofile.userName;
								initializedLeaderboard = true;
							}

							if (_responseDataClass.userprofile.email != null && _responseDataClass.userprofile.email.Length > 0) {
								// Only the first email in the profile list is kept.
								EmailId = _responseDataClass.userprofile.email.ElementAt(0);
								initializedLeaderboard = true;
							}
							
						}

						// After the first successful initialization, the stored best score goes to
						// board 0. The null screen argument has no effect because SubmitScore
						// takes its screen from ScreenHandler.
						if(!sentHighScoreToServer && initializedLeaderboard){
							currentScore = bestScore;
							SubmitScore(null,currentScore, 0);
							sentHighScoreToServer = true;
						}
						
					}
				}
			}
		} catch {
			
		}
		
	}


	/// <summary>
	/// Sends a score and refreshes the global rows. The screen comes from ScreenHandler.instance,
	/// not from the ldbScreen argument.
	/// </summary>
	public void SubmitScore(LeaderboardScreen ldbScreen, float score, int leaderboardId){
		// While uninitialized the score is dropped, not queued; only the device check is
		// restarted.
		if(!initializedLeaderboard){
			Start();
			return;
		}
		currentScore = score;
		leaderBoard = leaderboardId;
		leaderboardScreen = ScreenHandler.instance.leaderboardScreen;
		if(deviceId != null && !deviceId.Equals(string.Empty)){
			try
			{
				maxPlayerIndex = -1;
				minPlayerIndex = 0;

				// Starting the coroutine happens only when a device id exists; exceptions here are
				// swallowed.
				StartCoroutine (startSubmitScore (new System.Uri(baseUrl + "/sendscoreapi/parse").ToString()));

			}catch(System.Exception){
			}
		}

	}

	private IEnumerator startSubmitScore(string myUri){

		// The score is cast to int before sending, so 123.9 is sent as "123".
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
			+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update and send score\", \"data\":{ \"score\":\""+(int)currentScore+"\" } } }}";
		
		WWWForm form = new WWWForm ();
		form.AddField ("request", postData);
		
		WWW www = new WWW (myUri,form);
		
		yield return www;
		
		string responseString = www.text;
		

		try {
			if (responseString != null) {

				// Renames reply keys so ScoresDataClass finds them: "5top24hrsPlayers" becomes
				// "top24hrsPlayers" and "24hrsrank" becomes "hrsrank".
				responseString = responseString.Replace("5top24hrsPlayers","top24hrsPlayers").Replace("24hrsrank","hrsrank");

				JSONObject _json = new JSONObject (responseString);
				responseDataClass _responseDataClass = new responseDataClass (_json);
				
				if (_responseDataClass != null && _responseDataClass.data != null) {
					if (_responseDataClass.data.code.Equals("0000")) {
						
						if(_responseDataClass.scores != null && _responseDataClass.scores.globalrank != null){
							if(leaderBoard == 0){
								// Backslashes are stripped and the text before '/' is parsed, so
								// "1/250" gives rank 1 and sets the global-rank-one achievement
								// flag.
								globalLeaderBoard1Rank = string.Empty + _responseDataClass.scores.globalrank.Replace("\\",string.Empty);
								string [] arrs = globalLeaderBoard1Rank.Split('/');
								if(arrs.Length >= 1){
									int rank = int.Parse(arrs[0]);
									if(rank == 1){
										Game.achGlobalRankOneAchieved = 1;
									}
								}
							}else{
								globalLeaderBoard2Rank = string.Empty + _responseDataClass.scores.globalrank.Replace("\\",string.Empty);
								string [] arrs = globalLeaderBoard2Rank.Split('/');
								if(arrs.Length >= 1){
									int rank = int.Parse(arrs[0]);
									if(rank == 1){
										Game.achGlobalRankOneAchieved = 1;
									}
								}
							}
						}
						
						if(_responseDataClass.scores != null && _responseDataClass.scores.hrsrank != null){
						}
						
						
						// Rank and achievement updates above run even without a screen; everything
						// below writes to one.
						if(leaderboardScreen == null){
							yield break;
						}
						if(_responseDataClass.scores != null && _responseDataClass.scores.top24hrsPlayers != null){
							int index = -1;
							// Fills row i from player i. The first player's rank becomes
							// minPlayerIndex and the last player's rank becomes maxPlayerIndex. A
							// row whose name equals PlayerName shows "Me" and is remembered in
							// index.
							for(int i=0;i<_responseDataClass.scores.top24hrsPlayers.Length;i++){
								
								
								if(i == 0){
									minPlayerIndex = _responseDataClass.scores.top24hrsPlayers.ElementAt(0).rank;
								}
								if(i == _responseDataClass.scores.top24hrsPlayers.Length - 1){
									maxPlayerIndex = _responseDataClass.scores.top24hrsPlayers.ElementAt(i).rank;
								}
								
								
								
								leaderboardScreen.globalEntries[i].playerRank.text = _responseDataClass.scores.top24hrsPlayers.ElementAt(i).rank.ToString() + ".";
								if(PlayerName.Equals(_responseDataClass.scores.top24hrsPlayers.ElementAt(i).userName)){
									leaderboardScreen.globalEntries[i].playerName.text = "Me";
									index = i;
								}else{
									leaderboardScreen.globalEntries[i].playerName.text = _responseDataClass.scores.top24hrsPlayers.ElementAt(i).userName;
								}					
								
								leaderboardScreen.globalEntries[i].playerScore.text = _responseDataClass.scores.top24hrsPlayers.ElementAt(i).score;
								
							}

							int beforeRank = -1;
							int dailyRankInt = -1;
							
							dailyRank = _responseDataClass.scores.hrsrank.Replace("\\",string.Empty);
							
							// Movement is computed only when this board already has a stored daily
							// rank. Otherwise the new rank is stored and a zero change is shown.
							if((leaderBoard == 0 && !prevRankChase.Equals(string.Empty)) || (leaderBoard == 1 && !prevRankPursuit.Equals(string.Empty))){
								
								string roleBoardPrevRank = string.Empty;
								
								if(leaderBoard == 0){
									roleBoardPrevRank = prevRankChase;
									prevRankChase = dailyRank;
								}else{
									roleBoardPrevRank = prevRankPursuit;
									prevRankPursuit = dailyRank;
								}
								
								string [] arrs = roleBoardPrevRank.Split('/');
								if(arrs.Length >= 1){
									beforeRank = int.Parse(arrs[0]);
								}
								arrs = dailyRank.Split('/');
								if(arrs.Length >= 1){
									dailyRankInt = int.Parse(arrs[0]);
								}
								
								if(index != -1){
									// With a previous rank of "12/300" and a new one of "9/300", 3
									// is passed. If the player is not among the rows, the fifth
									// row carries the marker.
									leaderboardScreen.globalEntries[index].UpdateRanks(beforeRank - dailyRankInt);
								}else{
									leaderboardScreen.globalEntries[4].UpdateRanks(beforeRank - dailyRankInt);
								}
								
								rankDailyDifference = (beforeRank - dailyRankInt);
								
							}else{
								if(leaderBoard == 0){
									prevRankChase = dailyRank;
								}else{
									prevRankPursuit = dailyRank;
								}
								
								if(index != -1){
									leaderboardScreen.globalEntries[index].UpdateRanks(0);
								}else{
									leaderboardScreen.globalEntries[4].UpdateRanks(0);
								}
							}			
							leaderboardScreen.rankText.text = string.Empty + _responseDataClass.scores.globalrank.Replace("\\",string.Empty);
							// When the player is not listed, the fifth row is reused to show the
							// player's daily rank. maxPlayerIndex drops by one so that a forward
							// page starts at the rank that was overwritten, for example ranks 1–5
							// shown gives a next page from 5.
							if(index == -1){
								leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
								leaderboardScreen.globalEntries[4].playerName.text = "Me";
								leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
								maxPlayerIndex--;
							}

							// The percentage label is refreshed only when both the handler and its
							// label exist.
							if(ScreenHandler.instance != null && ScreenHandler.instance.userMessageLabel != null){
								GameoverScreen.updatePercentage(ScreenHandler.instance.userMessageLabel);
							}
														
						}
						
						
						
						
					}
				}
			}
		} catch {
			
		}
	}

	/// <summary>
	/// Loads the player's rank view for a board into the given screen; an uninitialized state
	/// triggers Start instead.
	/// </summary>
	public void fetchScore(LeaderboardScreen ldbScreen, int leaderboardId){
		
		if(!initializedLeaderboard){
			Start();
			return;
		}
		leaderBoard = leaderboardId;
		leaderboardScreen = ldbScreen;
		if(deviceId != null && !deviceId.Equals(string.Empty)){
			try
			{
				maxPlayerIndex = -1;
				minPlayerIndex = 0;
				
				StartCoroutine (startFetchScore (new System.Uri(baseUrl + "/fetchScoreAndRankApi/parse").ToString()));
				
			}catch(System.Exception){
			}
		}
	}



	/// <summary>
	/// Requests the top players and the player's ranks, then fills the screen rows the same way the
	/// submit path does.
	/// </summary>
	private IEnumerator startFetchScore(string myUri){
		
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
			+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch Scores And Ranks\" } }}";
		
		WWWForm form = new WWWForm ();
		form.AddField ("request", postData);
		
		WWW www = new WWW (myUri,form);
		
		yield return www;
		
		string responseString = www.text;
		
		try {
			if (responseString != null) {

				// Renames reply keys so the reply matches ScoresDataClass: "topRankedPlayers"
				// becomes "top24hrsPlayers", "24hrsrank" becomes "hrsrank", and the
				// "rankedPlayers" object is read as "scores".
				responseString = responseString.Replace("topRankedPlayers","top24hrsPlayers").Replace("24hrsrank","hrsrank").Replace("rankedPlayers","scores");

				JSONObject _json = new JSONObject (responseString);
				responseDataClass _responseDataClass = new responseDataClass (_json);
				
				if (_responseDataClass != null && _responseDataClass.data != null) {
					if (_responseDataClass.data.code.Equals("0000")) {

						if(_responseDataClass.scores != null && _responseDataClass.scores.globalrank != null){
						}
						
						if(_responseDataClass.scores != null && _responseDataClass.scores.hrsrank != null){
						}

						if(_responseDataClass.scores != null && _responseDataClass.scores.top24hrsPlayers != null){		
							int index = -1;							
							for(int i=0;i<_responseDataClass.scores.top24hrsPlayers.Length;i++){

								if(i == 0){
									minPlayerIndex = _responseDataClass.scores.top24hrsPlayers.ElementAt(0).rank;
								}
								if(i == _responseDataClass.scores.top24hrsPlayers.Length - 1){
									maxPlayerIndex = _responseDataClass.scores.top24hrsPlayers[i].rank;
								}

								
								leaderboardScreen.globalEntries[i].playerRank.text = _responseDataClass.scores.top24hrsPlayers[i].rank.ToString() + ".";
								if(PlayerName.Equals(_responseDataClass.scores.top24hrsPlayers[i].userName)){
									leaderboardScreen.globalEntries[i].playerName.text = "Me";
									index = i;
								}else{
									leaderboardScreen.globalEntries[i].playerName.text = _responseDataClass.scores.top24hrsPlayers[i].userName;
								}					
								
								leaderboardScreen.globalEntries[i].playerScore.text = _responseDataClass.scores.top24hrsPlayers.ElementAt(i).score;
								
							}
						
							// The player's own row is substituted only when the list starts at
							// rank 1 and the player is not in it.
							if(index == -1 && minPlayerIndex == 1){
								dailyRank = _responseDataClass.scores.hrsrank;
								leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
								leaderboardScreen.globalEntries[4].playerName.text = "Me";
								leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
								maxPlayerIndex--;	
							}
							
						}

					}
				}
			}
		} catch {
			
		}
	}

	/// <summary>
	/// Pages through the daily board five ranks at a time from the current window.
	/// </summary>
	public void fetchNextScore(LeaderboardScreen ldbScreen, int leaderboardId, bool forwardRank){

		if(!initializedLeaderboard){
			Start();
			return;
		}
		leaderBoard = leaderboardId;
		leaderboardScreen = ldbScreen;
		if(deviceId != null && !deviceId.Equals(string.Empty)){
			try
			{
				// Forward after maxPlayerIndex 4 asks for ranks 5–9. Backward from minPlayerIndex
				// 11 asks for 6–10. From minPlayerIndex 3 the range -2..2 is clamped to 1..5.
				if(forwardRank){
					minrank = maxPlayerIndex + 1;
					maxrank = maxPlayerIndex + 5;
				}else{
					minrank = minPlayerIndex - 5;
					maxrank = minPlayerIndex - 1;
					if(minrank < 1) minrank = 1;
					if(maxrank < 5) maxrank = 5;
				}

				StartCoroutine (startFetchNextScore (new System.Uri(baseUrl + "/fetchscoreapi/parse").ToString()));
				
			}catch(System.Exception){
			}
		}
	}


	/// <summary>
	/// Asks for the chosen rank range and reads the players from the top-level "rankedPlayers"
	/// list.
	/// </summary>
	private IEnumerator startFetchNextScore(string myUri){
		
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
			+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch scores\", \"data\":{ \"scope\":\"24hrs\" , \"startingrank\":\""+minrank+"\",\"endingrank\":\""+maxrank+"\"} } }}";
		
		WWWForm form = new WWWForm ();
		form.AddField ("request", postData);
		
		WWW www = new WWW (myUri,form);
		
		yield return www;
		
		string responseString = www.text;
		
		try {
			if (responseString != null) {
				JSONObject _json = new JSONObject (responseString);
				responseDataClass _responseDataClass = new responseDataClass (_json);
				
				if (_responseDataClass != null && _responseDataClass.data != null) {
					if (_responseDataClass.data.code.Equals("0000")) {						
						if(_responseDataClass.rankedPlayers != null){		
							// Clears the existing rank markers before the rows are refilled.
							leaderboardScreen.ResetUpdateRanksGlobal();
							int index = -1;							
							for(int i=0;i<_responseDataClass.rankedPlayers.Length;i++){

								if(i == 0){
									minPlayerIndex = _responseDataClass.rankedPlayers.ElementAt(0).rank;
								}
								if(i == _responseDataClass.rankedPlayers.Length - 1){
									maxPlayerIndex = _responseDataClass.rankedPlayers[i].rank;
								}

								
								leaderboardScreen.globalEntries[i].playerRank.text = _responseDataClass.rankedPlayers[i].rank.ToString() + ".";
								if(PlayerName.Equals(_responseDataClass.rankedPlayers[i].userName)){
									leaderboardScreen.globalEntries[i].playerName.text = "Me";
									index = i;
								}else{
									leaderboardScreen.globalEntries[i].playerName.text = _responseDataClass.rankedPlayers[i].userName;
								}					
								
								leaderboardScreen.globalEntries[i].playerScore.text = _responseDataClass.rankedPlayers.ElementAt(i).score;
								
							}
							
							// On a page that starts at rank 1 without the player, the fifth row
							// shows the stored dailyRank and the movement from the last submit.
							if(index == -1 && minPlayerIndex == 1){
								leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
								leaderboardScreen.globalEntries[4].playerName.text = "Me";
								leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
								maxPlayerIndex--;
								leaderboardScreen.globalEntries[4].UpdateRanks(rankDailyDifference);
							}
														
							if(index != -1){
								leaderboardScreen.globalEntries[index].UpdateRanks(rankDailyDifference);
							}
							
						}
						
						
						
						
					}
				}
			}
		} catch {
			
		}
	}

	/// <summary>
	/// Stores the name and email locally before sending them, so they stay set even if the reply
	/// fails.
	/// </summary>
	public void updateNameEmailId(string name, string emailid){
		if(deviceId != null && !deviceId.Equals(string.Empty)){
			try
			{
				
				EmailId = emailid;
				PlayerName = name;
				
				StartCoroutine (startUpdateName (new System.Uri(baseUrl + "/updateuserapi/parse").ToString()));
				
			}catch(System.Exception){
			}
		}
	}
	
	
	private IEnumerator startUpdateName(string myUri){
		
		string postData = string.Empty;
		// The email is sent only when it contains '@'; otherwise only the name is updated. "Gameid
		// + 1" concatenates text, giving the same request_id as board 0.
		if(EmailId.Contains("@")){
			
			 postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
			+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + 1 + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\""+EscapeJsonString(PlayerName)+"\",\"email\":[\"" + EscapeJsonString(EmailId) + "\"] } } }}";			
		}else{
			 postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid 
				+"\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + 1 + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\""+EscapeJsonString(PlayerName)+"\" } } }}";
		}
		
		WWWForm form = new WWWForm ();
		form.AddField ("request", postData);
		
		WWW www = new WWW (myUri,form);
		
		yield return www;
		
		string responseString = www.text;
		
		try {
			if (responseString != null) {
				JSONObject _json = new JSONObject (responseString);
				responseDataClass _responseDataClass = new responseDataClass (_json);
				
				// A successful reply overwrites the name and email with the server's values and
				// can set initializedLeaderboard, which lets the other requests proceed.
				if (_responseDataClass.data != null) {
					if (_responseDataClass.data.code.Equals("0000")) {

						if (_responseDataClass.userprofile != null) {
							
							if(_responseDataClass.userprofile.userName != null){
								PlayerName = _responseDataClass.userprofile.userName;
								initializedLeaderboard = true;
							}
							
							if (_responseDataClass.userprofile.email != null && _responseDataClass.userprofile.email.Length > 0) {
								EmailId = _responseDataClass.userprofile.email[0];
								initializedLeaderboard = true;
							}
							
						}
						
					}
				}
			}
		} catch {
			
		}
	}

	private static string EscapeJsonString(string value){
		if(value == null) return string.Empty;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
		foreach(char c in value){
			switch(c){
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if(c < ' ' || c == '\u2028' || c == '\u2029'){
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}else{
						sb.Append(c);
					}
					break;
			}
		}
		return sb.ToString();
	}

	void Awake()
	{
		// The first instance survives scene loads. Any later copy destroys its own GameObject, so
		// instance keeps pointing at the first one.
		if (instance == null)
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else
		{
			Destroy (gameObject);    
		}
	}



}

/// <summary>
/// Profile part of a reply. An empty email list returns early and leaves email null; a parse error
/// leaves the fields filled so far.
/// </summary>
public class UserprofileDataClass {
	
	public string userName;
	public string [] email;
	
	public UserprofileDataClass(JSONObject jsnObj){
			
		try {
			
			if (jsnObj.HasField("userName")) {
				userName = jsnObj.GetField("userName").str;
				
			}
			if (jsnObj.HasField("email")) {
				List<JSONObject> _list = jsnObj.GetField("email").list;
				
				if(_list.Count == 0) return;
				
				string [] dataArray = new string[_list.Count];
				
				for(int i=0;i<_list.Count;i++){
					dataArray[i] = _list[i].str;
				}
				
				email = dataArray;
				
			}
			
		} catch (System.Exception) {
		}
		
	}	
}

/// <summary>
/// Reply status. Absent fields stay null; a null code makes the callers' code.Equals throw inside
/// their try blocks, which they treat as no success.
/// </summary>
public class DataDataClass {
	
	public string code;
	public string result;
	public string requestid;
	
	public DataDataClass(JSONObject jsnObj){
		
		try {
			
			if (jsnObj.HasField("code")) {
				code = jsnObj.GetField("code").str;
				
			}
			if (jsnObj.HasField("result")) {
				result = jsnObj.GetField("result").str;				
			}
			if (jsnObj.HasField("requestid")) {
				requestid = jsnObj.GetField("requestid").str;				
			}			
		} catch (System.Exception) {
		}
		
	}	
}



/// <summary>
/// Top-level reply. Each part stays null when its key is absent. An empty "rankedPlayers" list
/// returns before the array is set, after the other parts were read.
/// </summary>
public class responseDataClass {
	
	public string deviceid;	
	public UserprofileDataClass userprofile;
	public ScoresDataClass scores;
	public DataDataClass data;	
	public RankedPlayer [] rankedPlayers;
	
	public responseDataClass(JSONObject jsnObj){
		
		try {
			
			
			if (jsnObj.HasField("deviceid")) {
				deviceid = jsnObj.GetField("deviceid").str;				
			}
			if (jsnObj.HasField("userprofile")) {				
				userprofile = new UserprofileDataClass(jsnObj.GetField("userprofile"));
			}	
			
			if (jsnObj.HasField("userprofile")) {				
				userprofile = new UserprofileDataClass(jsnObj.GetField("userprofile"));
			}	
			
			if (jsnObj.HasField("scores")) {				
				scores = new ScoresDataClass(jsnObj.GetField("scores"));
			}	
			
			if (jsnObj.HasField("data")) {				
				data = new DataDataClass(jsnObj.GetField("data"));
			}	

			if (jsnObj.HasField("rankedPlayers")) {
				List<JSONObject> _list = jsnObj.GetField("rankedPlayers").list;
				
				if(_list.Count == 0) return;
				
				RankedPlayer [] rankedPlayerArray = new RankedPlayer[_list.Count];
				
				for(int i=0;i<_list.Count;i++){					
					rankedPlayerArray[i] = new RankedPlayer(_list[i]);
				}
				
				rankedPlayers = rankedPlayerArray;
				
			}
			
		} catch (System.Exception) {
		}
		
	}	
}

/// <summary>
/// One leaderboard row. The numeric rank is cast to int, and the score stays text and is shown as
/// received.
/// </summary>
public class RankedPlayer{
	
	public int rank;	
	public string userName;
	public string score;

	public RankedPlayer(JSONObject jsnObj){
		
		try {
			
			
			if (jsnObj.HasField("rank")) {				
				rank = (int)jsnObj.GetField("rank").n;
			}
			if (jsnObj.HasField("userName")) {				
				userName = jsnObj.GetField("userName").str;
			}			
			if (jsnObj.HasField("score")) {				
				score = jsnObj.GetField("score").str;
			}			
			
		} catch (System.Exception) {
		}
		
	}	
}



/// <summary>
/// Score part of a reply: the global and daily rank texts and the player list, which stays null
/// when missing or empty.
/// </summary>
public class ScoresDataClass{
	
	public string globalrank;
	public string hrsrank;
	public RankedPlayer [] top24hrsPlayers;
	
	public ScoresDataClass(JSONObject jsnObj){
		
		try {
			
			
			if (jsnObj.HasField("globalrank")) {				
				globalrank = jsnObj.GetField("globalrank").str;
			}
			if (jsnObj.HasField("hrsrank")) {				
				hrsrank = jsnObj.GetField("hrsrank").str;
			}
			
			if (jsnObj.HasField("top24hrsPlayers")) {
				List<JSONObject> _list = jsnObj.GetField("top24hrsPlayers").list;
				
				if(_list.Count == 0) return;
				
				RankedPlayer [] rankedPlayerArray = new RankedPlayer[_list.Count];
				
				for(int i=0;i<_list.Count;i++){					
					rankedPlayerArray[i] = new RankedPlayer(_list[i]);
				}
				
				top24hrsPlayers = rankedPlayerArray;
				
			}
			
		} catch (System.Exception) {
		}
		
	}	
}
