using UnityEngine;

using UnityEngine.Purchasing;


using System.Collections.Generic;

public class PaymentManager : MonoSingleton<PaymentManager>, IStoreListener

{

	private static IStoreController storeController; // UnityIAP 파사드 인터페이스

	private static IExtensionProvider extensionProvider; // 플랫폼별 애플/구글 스토어를 가져오는 등 확장 처리

	private IAppleExtensions m_AppleExtensions;

	private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;



	public PlayerSkin playerSkin1;

	public PlayerSkin playerSkin2;



	public static System.Action<bool, string, float> OnPurchasedComplete = (a, b, c) => { };

	public static Dictionary<string, string> priceList = new Dictionary<string, string>();



	void Awake()

	{

		DontDestroyOnLoad(this.gameObject);

	}



	private bool IsInitialized()

	{

		// storeController나 StoreExtensionProvider의 초기화를 검사

		return storeController != null && extensionProvider != null;

	}



	public void InitializePurchasing()

	{

		if (Application.isEditor)

			return;



		// 이미 호출되어 UnityPurchasing 의 초기화가 진행 되었다면 그대로 종료합니다

		if (IsInitialized()) { return; }



		// 아직 UnityPurchasing 의 초기화가 진행 되지 않았다
		var module = StandardPurchasingModule.Instance();

		List<TableContext_Shop.InAPP_Node> inapp = TableManager.Instance.Inapp_table.shop_list;



		// 'module'에 의해서 구매가 가능한 물건 구입을 명 하는 형식으로 환경 설정을 작성한다. 

		var builder = ConfigurationBuilder.Instance(module);



		for (int i = 0; i < inapp.Count; i++)

		{

			var sample = inapp[i].consumable;

			var type = sample ?

					   ProductType.Consumable :

					   ProductType.NonConsumable;



			if (inapp[i].goods_name == "vip")

				type = ProductType.Subscription;



			// 'builder'에 대한 제품의 종류와 ID를 입력하여 제품의 요청 구현 

			if (Application.platform == RuntimePlatform.Android)

				builder.AddProduct(inapp[i].android_id,

						   type,

						   new IDs { { inapp[i].android_id, GooglePlay.Name } });



			if (Application.platform == RuntimePlatform.IPhonePlayer)

				builder.AddProduct(inapp[i].ios_id,

						   type,

						   new IDs { { inapp[i].ios_id, AppleAppStore.Name } });

		}



		priceList.Clear();



		// 'builder' 완성 된 'UnityPurchasing'의 초기화를 계속 
		UnityPurchasing.Initialize(this, builder);

	}



	// 게임의 구매 처리 메서드

	public void BuyProductID(string productId)

	{

		// 에디터에서는 잠시 종료 

		if (Application.isEditor)

			return;



		try

		{

			// 'Purchase'를 사용하여 구매 처리에 들어가다 'Purchase'는 예외 송출이 가능 하기 때문에 try/catch로 예외 처리 한 뒤에 

			if (IsInitialized())

			{

				// 초기화가 완료되면 Unity Purchasing 모듈의 products를 이용하여 찾고자하는 제품 ID에

				// 해당하는 item을 찾은 다음 구매 처리에 들어간다.        

				var product = storeController.products.WithID(productId);



				// ProductInfo가 존재하고 구매가 가능한 상태인 경우 구매 처리에 들어갑니다

				if (product != null && product.availableToPurchase)

				{

					NJUtil.SendGameEvent(GameEventType.InAppPurchased_Start, null, productId);



					storeController.InitiatePurchase(product);
				}

				else
				{
					// ID에 맞는 ProductInfo가 없거나 아니면 구매가 불가능한 상태인 경우
				}
			}

			else
			{
				// 초기화가 완료 되지 않은 경우
			}

		}



		// 예외 발생 
		catch (System.Exception)

		{

		}

	}





	public void RestorePurchase(System.Action<bool> callBack)

	{

		// 초기화 완료 체크

		if (!IsInitialized())

			return;

		// iOS만 대응. 그 밖의 경우는 일단 무시하고 지나가준다

		if (Application.platform == RuntimePlatform.IPhonePlayer ||

			Application.platform == RuntimePlatform.OSXPlayer)

		{

			// 지금 실행 중인 ios의 storeKit을 얻습니다

			var apple = extensionProvider.GetExtension<IAppleExtensions>();



			// 트랜잭션 정보 복원을 요청합니다

			apple.RestoreTransactions((result) => {

				if (callBack != null)
					callBack(result);

			});
		}

		else
		{

		}

	}



	// 아래부터는 결제 처리가 제대로 작동하지 않은 경우의 처리 및 반환 되는 함수 입니다.

	// 초기화에 실패한 경우 돌아오는 함수

	// OnInitializeFailed가 호출되는 경우는 Unity IAP 초기화 처리에 문제가 발생한 것으로,

	// 스토어 업데이트가 완전히 끝나지 않은 경우도 잘못된 정보를 반환하는 경우가 있고 OnInitialized 메서드가 실행되지 않는다.



	// Unity IAP 제품 정보, 상점, 기기 환경 Unity IAP 과 잘 연동되면, '해당 플랫폼 스토어의 로그인이 완료되어진 상태'

	// 구매 처리의 설명을 제공한다. 



	public void OnInitialized(IStoreController sc, IExtensionProvider ep)

	{

		DebugPanel.Log("OnInitialized : PASS");



		storeController = sc;

		extensionProvider = ep;



		// IStoreController 'sc'에 IExtensionProvider 로부터 IGoogleStorePlayExtensions의 Extensions를 읽는 GetProductJSONDictionary's를 불러와 타입을 바꿔주며 연결한다.



		Dictionary<string, string> dics = null;

		m_GooglePlayStoreExtensions = ep.GetExtension<IGooglePlayStoreExtensions>();

		if (DebugPanel.NullLog(m_GooglePlayStoreExtensions, "FAILED google ext"))

		{

			// 구글의 플레이 스토어 확장 서비스에서 JSON [DICTIONARY]을 읽어옴

			dics = m_GooglePlayStoreExtensions.GetProductJSONDictionary();

		}

		DebugPanel.NullLog(dics, "FAILED introductory");



		// IStoreController'sc'에 주어진 모든 제품을 사용하여 초기화를 완료하면 

		for (int i = 0; i < sc.products.all.Length; i++)

		{

			var p = sc.products.all[i];

			DebugPanel.Log("{0}/{1}/{2}/{3}/{4}/{5}", p.definition.id, p.metadata.isoCurrencyCode, p.metadata.localizedPrice, p.metadata.localizedPriceString, p.definition.type, p.receipt);

			if (!priceList.ContainsKey(p.definition.id))

			{

				string price = string.Format("{0} {1}",

					p.metadata.isoCurrencyCode,

					p.metadata.localizedPrice);



				priceList.Add(p.definition.id, price);

			}



			if (p.definition.type == ProductType.Subscription)

			{

				if (p.receipt == null || p.receipt == string.Empty)

				{

					//구독 취소 처리 

					SubscriptionCancel();

				}

			}



			// info_dict가 null 아닌 것을 확인

			// StoreSpecificID를 사용 JSON 정보를 검색 

			try

			{

				DebugPanel.Log("info_dict: {0}", dics != null);

				DebugPanel.Log("storeSpecificId: {0}", p.definition.storeSpecificId);

				var json = (dics == null || dics.ContainsKey(p.definition.storeSpecificId) == false) ? null : dics[p.definition.storeSpecificId];

				if (json != null)

					DebugPanel.Log("intro_json: {0}", json);

			}

			catch (System.Exception e)

			{

				DebugPanel.Log("Exception {0}", e.ToString());

			}

		}

	}



	//인앱 테이블 세팅 여부 반환 
	public bool IsCorrectInAppSetting(string productID)

	{

		return priceList.ContainsKey(productID);

	}



	//샵 테이블에서의 현지화된 가격 문구 

	public string GetPriceString(int tableIndex)

	{

		string text = string.Empty;

		string iapCode = string.Empty;

		//가격출력 

		var nodeElem = TableManager.Instance.Inapp_table.shop_list.Find((item) => { return item.index == tableIndex; });

		if (nodeElem != null)

		{

			iapCode = NJUtil.GetINAPPCode(nodeElem);

			if (priceList.ContainsKey(iapCode))

			{

				text = priceList[iapCode];

			}

			else
			{

				text = TableManager.Instance.GetCaption("cp_error");

			}

		}

		return text;

	}



	//인앱 테이블에 적힌 측정 가격 

	public string GetIAPString(int tableIndex)

	{

		string text = string.Empty;

		string iapCode = string.Empty;

		//가격출력 

		var nodeElem = TableManager.Instance.Inapp_table.shop_list.Find((item) => { return item.index == tableIndex; });

		if (nodeElem != null)

		{

			double p = nodeElem.gold;

			text = ConvertTool.Instance.ConvertGold(p);

		}

		else
		{

			text = "ERROR";
		}

		return text;

	}



	public void OnInitializeFailed(InitializationFailureReason reason)

	{

	}



	// incomplete 저장소에 완료되지 않은 트랜잭션이 있는 경우 Unity IAP 모듈에 의해 처리됩니다.

	// ProcessPurchase메서드가 호출된 시점에서 완료、무효(위조)、연기(미판정)의 어느 하나를 주문하고 반환해야 합니다.

	// 완료 및 무효 (위조) 제품에 대해 OnPurchaseFailed 메서드가 호출되지 않습니다! 

	// 주의!

	// -- 구매가 성공적으로 완료된 경우
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)

	{

		DebugPanel.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));



		var json = TableManager.Instance.Inapp_table.shop_list;

		TableContext_Shop.InAPP_Node nodeElem = null;



		string validCode = args.purchasedProduct.definition.id;



		string iapCode = string.Empty;



		for (int i = 0; i < json.Count; i++)

		{

			if (validCode == NJUtil.GetINAPPCode(json[i]))

			{

				iapCode = NJUtil.GetINAPPCode(json[i]);

				nodeElem = json[i];



				break;

			}

		}



		if (nodeElem != null)

		{

			switch (nodeElem.index)

			{

				case 1:

					DataManager.GetData.commonInfo.UpdateCoin(nodeElem.gold);

					break;



				case 2:

					DataManager.GetData.commonInfo.UpdateCoin(nodeElem.gold);

					break;



				case 3:

					DataManager.GetData.commonInfo.UpdateCoin(nodeElem.gold);

					break;



				case 4:

					DebugPanel.Log("PurchasedAllSkin..");

					if (!DataManager.GetData.commonInfo.isPackage)

					{

						DataManager.GetData.commonInfo.UpdateCoin(nodeElem.gold);

						DataManager.GetData.commonInfo.PurchasedAllSkin();



					}



					break;



				case 5:

					SetNoAds();

					break;



				case 6:

					DebugPanel.Log("PurchasedSubscription..");

					SubscriptionDone();

					break;

			}



			DataManager.SetUserData();

		}

		else
		{



		}



		// 콜백 

		if (OnPurchasedComplete != null)

		{

			var productId = args.purchasedProduct.definition.id;

			var localPrice = (float)args.purchasedProduct.metadata.localizedPrice;



			if (nodeElem != null)
				NJUtil.SendGameEvent(GameEventType.InAppPurchased_Success, null, productId, localPrice);



			OnPurchasedComplete(nodeElem != null, productId, localPrice);

		}



		// 처리 완료 됨으로 전달



		return PurchaseProcessingResult.Complete;

	}



	public void SetNoAds()

	{

		// 광고 제거 

		// 보유한 광고를 모두 제거합니다 경기장 광고 ( 배너제외한다 ) 

		DataManager.GetData.commonInfo.PurchasedNoADS();

		// 배너 광고 제거 	

		ADManager2.Instance.CloseBanner();

		AdmobManager.Instance.HideBanner();

	}



	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)

	{

		// Process purchase failure.

		string autogenProductId = product.definition.storeSpecificId;



		//구독 실패 시 구입 시작때 받아 놓은 인증이 있다면 권한을 취소해 준다.

		if (product.definition.type == ProductType.Subscription)
			SubscriptionCancel();



		NJUtil.SendGameEvent(GameEventType.InAppPurchased_Fail, null, autogenProductId, failureReason.ToString());



		// 콜백



		if (OnPurchasedComplete != null)

		{

			OnPurchasedComplete(false, autogenProductId, 0);

		}

	}



	//월간 자동결제

	public TableContext_Shop.InAPP_Node GetSubscription()

	{

		var list = TableManager.Instance.Inapp_table.shop_list;



		for (int i = 0; i < list.Count; i++)

		{

			if (list[i].goods_name == "vip")

				return list[i];

		}



		return null;

	}



	public void SubscriptionDone()

	{

		DebugPanel.Log("SubscriptionDone");

		if (DataManager.GetData.commonInfo.isSubscription)

		{

			//이미 구독 중 

			return;

		}



		//구매함으로의 바인딩 처리 

		var boundInfo = GetSubscription();



		DataManager.GetData.commonInfo.PurchasedSubscription();

		//의상 권한 얻기 

		if (DataManager.GetData.commonInfo.haveClothList.Find((item) => { return item.skin_index == boundInfo.dress_skin; }) == null)

		{

			var bond = TableManager.Instance.cloth_table.cloth_list.Find((item) => {

				return item.skin_index == boundInfo.dress_skin

;

			});



			DataManager.GetData.commonInfo.Take_Cloth(bond);

			DataManager.GetData.commonInfo.ApplyDress = bond.icon_name;

			DataManager.GetData.commonInfo.ApplyEquipSkin();

		}



		//아이템 획득 

		if (DataManager.GetData.commonInfo.GetSkinList.Find((item) => { return item.skin_index == boundInfo.etc_skin; }) == null)

		{

			var bond = TableManager.Instance.item_table.item_list.Find((item) => {

				return item.skin_index == boundInfo.etc_skin

;

			});



			DataManager.GetData.commonInfo.Take_Skin(bond);

			DataManager.GetData.commonInfo.ApplyEtc = bond.icon_name;

			DataManager.GetData.commonInfo.ApplyEquipSkin();



		}



		DataManager.SetUserData();

	}





	public void SubscriptionCancel()

	{

		DebugPanel.Log("SubscriptionCancel");



		if (!DataManager.GetData.commonInfo.isSubscription)

		{

			//구독자가 아닙니다

			return;

		}



		//구매함으로의 바인딩 처리 

		var boundInfo = GetSubscription();



		DataManager.GetData.commonInfo.isSubscription = false;

		//의상 권한 회수 

		var bond = DataManager.GetData.commonInfo.haveClothList.Find((item) => { return item.skin_index == boundInfo.dress_skin; });



		if (bond != null)

		{

			//구독 권한 회수

			DataManager.GetData.commonInfo.haveClothList.Remove(bond);

			DataManager.GetData.commonInfo.ApplyDress = string.Empty;

			DataManager.GetData.commonInfo.ApplyEtc = string.Empty;

			DataManager.GetData.commonInfo.ApplyEquipSkin();

		}



		//아이템 회수 

		var bond2 = DataManager.GetData.commonInfo.GetSkinList.Find((item) => { return item.skin_index == boundInfo.etc_skin; });

		if (bond2 != null)

		{

			//구독 권한 회수

			DataManager.GetData.commonInfo.GetSkinList.Remove(bond2);





			//5.5초후 갱신 

			Neon.MDelay.Begin(

				this.gameObject, 5.5f,

				() => {

					DataManager.GetData.commonInfo.ApplyDress = string.Empty;

					DataManager.GetData.commonInfo.ApplyEtc = string.Empty;

					DataManager.GetData.commonInfo.ApplyEquipSkin();

					playerSkin1.ClearHair();

					playerSkin2.ClearHair();

				});

		}



		//갱신 

		playerSkin1.ClearHair();

		playerSkin2.ClearHair();



		DataManager.SetUserData();

	}

}
