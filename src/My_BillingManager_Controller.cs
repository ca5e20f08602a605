using UnityEngine;
using OnePF;


using Assets.All_Scripts;

public class My_BillingManager_Controller : MonoBehaviour {

	//Меняем на "android.test.purchased" Для просмотра покупок которых не существует, покупка просто имитируется
	public const string SKU = "no_ads";
	public const string SKU_IOS = "no_ads";

	//Наш ключ для Google
	public const string google_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";


	//Наш ключ для Apple
	public const string apple_KEY = "YOUR_APPLE_KEY";

	//Экземпляр класса, который будет использоваться для совершения покупок
	private Inventory _inventory;
	//проверка, что OpenIAB был инициализирован
	private bool _isInitialized;
	public static My_BillingManager_Controller Instance;

	public bool IsInitialized
	{
		get { return _isInitialized; }
	}


	void Awake()
	{
		if (!Instance)
		{
			Instance = this;
			//чтобы никогда не уничтожался при переходе между сценами
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			GameObject.Destroy (gameObject);
		}
	}

	//подписываемся на евенты, которых существует всего 6 """
	void OnEnable()
	{

		//Евенты связанные с инициализацией и глобальной инвентаризацией сервера
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		//Евенты, которые будут вызываться, когда будет совершена покупка
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	//Отписываемся от евентов """
	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	//При старте ставим фильтр SKU и инициализируем классы
	void Start()
	{
		MapSKU ();
		Init ();
	}

	public void MapSKU()
	{
		OpenIAB.mapSku(SKU, OpenIAB_Android.STORE_GOOGLE, SKU);
	}

	//Инициализируем OpenIAB, все ключи владельца были настроены """
	public void Init()
	{
		//Устанавливаем настройки
		Options options = new Options ();

		// The checkInventoryTimeoutMs specifies how much time OpenIAB should wait for Google Play bp-response before timing out. 
		options.checkInventoryTimeoutMs = 20 * 1000;

		// The discoveryTimeoutMs specifies how much time OpenIAB should wait for discovery to complete before timing out. 
		options.discoveryTimeoutMs = 10 * 1000;

		// The checkInventory setting effects whether OpenIAB queries the store's inventory after 
		// service discovery and before returning the service connection result
		options.checkInventory = false;

		options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;

		// Put your public key for each store.
		options.storeKeys.Add (OpenIAB_Android.STORE_GOOGLE, google_KEY);

		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;



		//Инициализируем класс
		OpenIAB.init(options);
	}



	//Симпл функция для создания покупок
	public void Purchase(string SKU)
	{
		if (_isInitialized)
		{
			OpenIAB.purchaseProduct(SKU);
		}
		else
		{
			Init ();

		}
	}


	//Обработчики событий"""
	void billingSupportedEvent ()
	{
		_isInitialized = true;
	}

	void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent: " + error);
	}

	void queryInventorySucceededEvent (Inventory inventory)
	{
		//если при проверке будет найдена покупка, которая используется в игре, то мы ей ее предоставляем или подтверждаем покупку
		if (inventory != null)
		{
			_inventory = inventory;

			Debug.Log ("Инвентаризация прошла : " + inventory);


			if (_inventory.HasPurchase (SKU))
			{
				Debug.Log ("--- ЭТОД ТОВАР УЖЕ КУПЛЕН ---");

				PlayerPrefs.SetInt ("query_inventory", 1);


				// Отключаем рекламу
				Start_Admob.Instance.DisableAdmob ();
				Status_Purchase.Instance.Set_Status_Admob_Purchase (false);
				if (MainMenu.Instance) MainMenu.Instance.Set_Active_No_Ads_Button (false);
			}
			else
			{
				Debug.Log ("--- ЭТОД ТОВАР НЕ КУПЛЕН ---");

				PlayerPrefs.SetInt ("query_inventory", 1);
			
			}
		}
	}

	void queryInventoryFailedEvent (string error)
	{
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}

	void purchaseSucceededEvent (Purchase purchase)
	{
		Debug.Log ("purchaseSucceededEvent: " + purchase);
		switch (purchase.Sku)
		{
		case SKU:
			Debug.Log ("Покупка совершена");
			// Отключаем рекламу
			Start_Admob.Instance.DisableAdmob ();
			Status_Purchase.Instance.Set_Status_Admob_Purchase (false);
			if (MainMenu.Instance) MainMenu.Instance.Set_Active_No_Ads_Button (false);

			My_GoogleAnalytics.Instance.Buy_ADS ();


			break;


		}
	}

	void purchaseFailedEvent (int errorCode, string errorMessage)
	{
		Debug.Log ("purchaseFailedEvent: " + errorMessage);
	}


}
