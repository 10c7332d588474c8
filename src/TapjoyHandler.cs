/*
 * Connects to Tapjoy from a single GameObject and turns earned currency into
 * onCurrencyEarnedEvent. The public string-argument methods are plugin callbacks addressed to this
 * object. There are two paths for currency. With no game ID (-1), the plugin's point balance is
 * queried, spent in full, and reported with "-" as the currency ID once the spend is confirmed.
 * Otherwise a server is polled by POST with the user and game IDs. Checks run on resume and once
 * through TriggerInitialCheck.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class TapjoyHandler : StaticScript
{
    public static TapjoyHandler instance;

    /// <summary>
    /// Lets TriggerInitialCheck start the server poll at most once per instance.
    /// </summary>
    public bool hasTriggeredInitialCheck = false;

    public delegate void TapjoyCurrencyEarnedEvent(string currencyID,int amount);
    public static event TapjoyCurrencyEarnedEvent onCurrencyEarnedEvent;

    /// <summary>
    /// -1 selects the plugin point-balance path in CheckForCurrency; Start replaces it with the
    /// configured game ID.
    /// </summary>
    private int gameId = -1;
    private string userId = string.Empty;

    /// <summary>
    /// The number of points being spent; while it is nonzero, TapPointsAwarded will not start
    /// another spend.
    /// </summary>
    private int spendAmount = 0;

    public static void Init ()
    {
        if(instance == null)
        {           
            instance = new GameObject().AddComponent<TapjoyHandler>();
        }
    }


    // Use this for initialization
    void Start ()
    {
        // Matches the name passed to SetCallbackHandler below.
        gameObject.name = "TapjoyHandler";

        if(Application.platform == RuntimePlatform.Android)
        {
            // On Android, attaches the current thread to the JVM before the plugin makes JNI
            // calls.
            AndroidJNI.AttachCurrentThread();
        }

        TapjoyPlugin.EnableLogging(true); 
        TapjoyPlugin.SetCallbackHandler("TapjoyHandler");
        gameId = GameSettings.instance.buildSettings.tapjoy.gameId;

        TapjoyPlugin.RequestTapjoyConnect(GameSettings.instance.buildSettings.tapjoy.applicationId,GameSettings.instance.buildSettings.tapjoy.secretKey);
        TapjoyPlugin.SetUserID(createUserId());

        AlertHandlerTapjoy handler = new AlertHandlerTapjoy();
        Alerts.AddHandler ("tapjoy",handler);

        new GameObject("TapjoyRemoteActionHandler").AddComponent<TapjoyRemoteActionHandler>();
    }

    /// <summary>
    /// Returns the userId saved in PlayerPrefs, or creates and saves 64 random letters. Because the
    /// integer Random.Range excludes its upper bound, each letter falls in A–Y or a–y. The result
    /// is also stored in the userId field that the server poll uses.
    /// </summary>
    private string createUserId()
    {
        userId = PlayerPrefs.GetString("userId",string.Empty);

        if(userId == string.Empty)
        {
            int length = 64;
            userId = string.Empty;
            
            for(int i = 0; i < length; i++)
            {
                int c = 0;
                if(Random.Range(0,2) == 0)
                {
                    c = Random.Range(65,90);
                }
                else
                {
                    c = Random.Range(97,122);
                }
                
                userId += System.Convert.ToChar(c);
            }

            // Persisting the ID keeps the same user across launches.
            PlayerPrefs.SetString("userId",userId);
        }

        return userId;
    }


    public void TapjoyConnectSuccess (string message)
    {
        // Tapjoy connection Succeeded
    }
    
    public void TapjoyConnectFail (string message)
    {
        // Tapjoy connection Failed
    }
    
    public void TapPointsLoaded (string message)
    {
    }
    
    public void TapPointsLoadedError (string message)
    {
    }
    
    /// <summary>
    /// Reports the spent amount with "-" as the currency ID, for example ("-",30) after spending 30
    /// points. It then clears spendAmount so the next award can start a spend.
    /// </summary>
    public void TapPointsSpent (string message)
    {   
        // need to take points away from account
        if(onCurrencyEarnedEvent != null)
        {
            onCurrencyEarnedEvent("-",spendAmount);
        }

        spendAmount = 0;
    }
    
    public void TapPointsSpendError (string message)
    {
    }
    
    /// <summary>
    /// Reads the balance and, when no spend is pending, spends all of it at once; a zero balance
    /// does nothing.
    /// </summary>
    public void TapPointsAwarded (string message)
    {
        int points = 0;
        points = TapjoyPlugin.QueryTapPoints();

        if(points > 0 && spendAmount == 0)
        {
            spendAmount = points;
            TapjoyPlugin.SpendTapPoints(points);
        }
    }
    
    public void TapPointsAwardError (string message)
    {
    }
    
    /// <summary>
    /// Shows the plugin's default alert, then reuses the award path to spend the new points.
    /// </summary>
    public void CurrencyEarned (string message)
    {
        TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
        TapPointsAwarded(string.Empty);
    }

    /// <summary>
    /// Shows the full-screen ad as soon as it has loaded; the daily-reward and display callbacks
    /// below do the same.
    /// </summary>
    public void FullScreenAdLoaded (string message)
    {
     

        TapjoyPlugin.ShowFullScreenAd();
    }
    
    public void FullScreenAdError (string message)
    {
    }
    
    public void DailyRewardAdLoaded (string message)
    {
        TapjoyPlugin.ShowDailyRewardAd();
    }
    
    public void DailyRewardAdError (string message)
    {
    }
    
    public void DisplayAdLoaded (string message)
    {
        TapjoyPlugin.ShowDisplayAd();
        
    }
    
    public void DisplayAdError (string message)
    {
    }
    
    public void VideoAdStart (string message)
    {
    }
    
    public void VideoAdError (string message)
    {
    }
    
    public void VideoAdComplete (string message)
    {
    }

    /// <summary>
    /// Unlike CheckForCurrency, this starts the server poll without checking gameId.
    /// </summary>
    public void TriggerInitialCheck()
    {
        if(!hasTriggeredInitialCheck)
        {
            StartCoroutine(CheckForCurrencyServer());
            hasTriggeredInitialCheck=true;
        }
    }



    /// <summary>
    /// Checks for currency only when the app resumes, not when it pauses.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            CheckForCurrency();
        }
    }
    
  
    public void CheckForCurrency()
    {   
        if(gameId == -1)
        {
            TapjoyPlugin.GetTapPoints();
        }
        else
        {
            StartCoroutine(CheckForCurrencyServer());
        }
    }
    
    /// <summary>
    /// Posts user_id and game_id, then parses the reply.
    /// </summary>
    private IEnumerator CheckForCurrencyServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("user_id", userId);
        form.AddField("game_id", gameId);
        
        WWW www = new WWW("https://www.currency-service.example/mobile/currency/purchase_get2.php", form);
        
        yield return www;
        
        // A null or empty error string counts as success.
        bool success = (www.error == null) || (www.error.Length == 0);
        
        // The replies "none" and "error" are skipped; otherwise the isCheckPurchases pref is reset
        // to 0.
        if(success && www.text != "none" && www.text != "error")
        {
            PlayerPrefs.SetInt("isCheckPurchases",0);
            // Entries are "amount^currency" separated by '|': "5^Gems|3^Coins" fires ("Gems",5)
            // and ("Coins",3), and "7" fires ("",7). Amounts that do not parse, or are not
            // positive, are skipped.
            string[] amounts = www.text.Split('|');
            
            for(int i = 0; i < amounts.Length; i++)
            {
                string currencyID = string.Empty;
                int earned = 0;
                string[] amountData = amounts[i].Split('^');

                int.TryParse(amountData[0],out earned);

                if(amountData.Length > 1)
                {
                    currencyID = amountData[1];
                }

                if(earned > 0)
                {
                    OnCurrencyEarned(currencyID,earned);
                }
            }
        }
    }
    
    void OnCurrencyEarned(string currencyID,int amount)
    {
        if(onCurrencyEarnedEvent != null)
        {
            onCurrencyEarnedEvent(currencyID,amount);
        }
    }


}
