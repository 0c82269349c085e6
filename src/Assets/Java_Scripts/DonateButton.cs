using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using OnePF;

/// <summary>
/// Handles the single donation product through OpenIAB and turns advertising off once a donation
/// has been consumed, keeping the result in PlayerPrefs under "OncePay".
/// </summary>
public class DonateButton : MonoBehaviour {
	private const string SKU_DONATE = "donatewt";
	public string caption = "Donate";
	public bool isResetSaveData = false;

	public string payStatus;

	public AdvertisementManager advertisementManager;
	
	/// <summary>
	/// Static, so the flag is shared by every DonateButton and lasts across scene loads within one
	/// run.
	/// </summary>
	private static bool isDonate=false;

	public Rect rectPayStatus= new Rect(0, 0, 120, 40);
	
	public Rect rectButton=new Rect(0, 0, 120,40);

	private const string public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// Подписываемся на evetns NVENTS
	/// </summary>
	void Awake()
	{
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
	}
	/// <summary>
	/// Отписались от ивентов
	/// </summary>
	void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
	}
	
	/// <summary>
	/// Инициализация процесса
	/// </summary>
	void Start ()
	{
		if(isResetSaveData)
		{
			// Wipes every PlayerPrefs key of the app, including "OncePay", so a recorded donation
			// is forgotten.
			PlayerPrefs.DeleteAll();
		}

		// Only the exact string "1" counts as donated; a missing key or any other value leaves ads
		// on.
		if(PlayerPrefs.HasKey("OncePay") && PlayerPrefs.GetString("OncePay")=="1")
		{
			isDonate=true;
		}
		else
		{
			isDonate=false;
		}
		if(isDonate)
		{
			advertisementManager.Disable();
		}

		// Android 
		OpenIAB.mapSku(SKU_DONATE, OpenIAB_Android.STORE_GOOGLE, SKU_DONATE);
		
		// prepare Options
		Options options = new Options();
		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, public_key );
		options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
		// Transmit options and start the service
		OpenIAB.init(options);
	}
	
	/// <summary>
	/// The result arrives through OnPurchaseSucceded or OnPurchaseFailed.
	/// </summary>
	public void OpenDonate()
	{
		OpenIAB.purchaseProduct(SKU_DONATE);
	}
	
	void OnGUI()
	{
	}
	
	private bool VerifyDeveloperPayload(string developerPayload)
	{
		return true;
	}
	
	// Awesome managers event handling
	
	/// <summary>
	/// Проверка возможности выполнения покупок 
	/// </summary>
	private void OnBillingSupported()
	{
		Log("Billing is supported");
		// Do things, which can be done without inventory. #donotchange
		// I.e. start ads, analytics, etc.
		// *DO NOT* start making requests about purchases, as they are not loaded (queryInventory is required).
		
		// Pass available SKUs to query their details and purchases
		OpenIAB.queryInventory(new string[] { SKU_DONATE });
	}
	
	private void OnBillingNotSupported (string error)
	{
		// Every failure path shows ads unless a donation is already recorded, so ads appear
		// whenever the store cannot confirm one.
		if(!isDonate)
		{
			advertisementManager.ShowAdvertisement();
		}
		Log("Billing not supported: " + error);
	}
	/// <summary>
	/// выполняется после получения списка покупок
	/// </summary>
	/// <param name="inventory"></param>
	private void OnQueryInventorySucceeded (Inventory inventory)
	{
		//сообщаем о объекте выполняющем запрос
		Log("Query inventory succeeded: " + inventory);
		
		// Get donate purchase
		Purchase p = inventory.GetPurchase(SKU_DONATE);
		//если покупка есть и информация о ней правильная, то
		if (p != null && VerifyDeveloperPayload(p.DeveloperPayload) ) {
			//если у купленного состояние PURCHASED
			if(p.PurchaseState==0){
				Log("+");
			}
			else
			{
				if(!isDonate)
				{
					advertisementManager.ShowAdvertisement();
				}
				Log("-");
			}
			
			// Consume the donate SKU
			OpenIAB.consumeProduct(inventory.GetPurchase(SKU_DONATE));
		} else if(!isDonate)
		{
			advertisementManager.ShowAdvertisement();
		}
	}
	
	private void OnQueryInventoryFailed (string error)
	{
		if(!isDonate)
		{
			advertisementManager.ShowAdvertisement();
		}
		Log("Query inventory failed: " + error);
	}
	/// <summary>
	/// Выполняется при успешной покупке
	/// </summary>
	/// <param name="purchase"></param>
	private void OnPurchaseSucceded (Purchase purchase)
	{
		//сообщение
		Log("Purchase succeded: " + purchase.Sku + "; Payload: " + purchase.DeveloperPayload);

		//если данные неправильные, то выходим
		if (!VerifyDeveloperPayload (purchase.DeveloperPayload)) 
		{
			return;
		}

		switch (purchase.Sku)
		{
		case SKU_DONATE:
			OpenIAB.consumeProduct(purchase);
			break;
		default:
			Log("Unknown SKU: " + purchase.Sku);
			break;
		}
	}
	
	private void OnPurchaseFailed (string error)
	{
		//сообщаем об ошибке в объект запроса
		Log("Purchase failed: " + error);
	}
	
	private void OnConsumePurchaseSucceeded(Purchase purchase)
	{
		//сообщени о приходе
		Log("Consume purchase succeded: " + purchase.ToString());
		switch (purchase.Sku)
		{
		case SKU_DONATE:
			// A repeat consume does nothing, so the flag, the saved key and the donation message
			// are set only once per run.
			if(isDonate)
			{
			}else{
				isDonate=true;
				// Start reads this value back on the next launch.
				PlayerPrefs.SetString("OncePay", "1");
				advertisementManager.Disable();

				GUI_MessageQuit.isShowDanation=true;
			}
			break;
		default:
			Log("Unknown SKU: " + purchase.Sku);
			break;
		}
	}
	
	private void OnConsumePurchaseFailed(string error)
	{
		Log("Consume purchase failed: " + error);
	}
	
	private void OnTransactionRestored (string sku)
	{
		//покупка востановлена
		Log("Transaction restored: " + sku);
	}
	
	private void OnRestoreSucceeded ()
	{
		//покупки востановлены
		Log("Transactions restored successfully");
	}
	
	private void OnRestoreFailed (string error)
	{
		//сообщение об ошибке
		Log("Transaction restore failed: " + error);
	}
	
	void Log(string msg)
	{
		Debug.Log(msg);
		// Each message adds a line to payStatus, and nothing here shortens it; the whole log is
		// printed again after every message.
		payStatus += msg + System.Environment.NewLine;
		Debug.Log(payStatus);
	}
}
