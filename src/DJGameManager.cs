/*
 * Thin static wrappers that forward each call to a same-named Java method on the current Android
 * activity. Every method looks up the UnityPlayer class, reads its currentActivity static, makes
 * one Call and then releases both Java references through nested using blocks, so nothing is
 * cached between calls. init hands the activity a Unity object name. Most methods return nothing;
 * their results come back separately, and DJGameListener has handlers whose names match several of
 * these calls (onGetAccountDetail, onGetMessage, onGetPurchasedGoods, onGetGoodsOrderStatus,
 * onConsumeGoods, onPurchaseGoods, onPurchaseCustomGoods).
 */
using UnityEngine;
///
/// 封装平台操作接口类
/// 实现功能：1.登录账号 2.切换账号 3.进入个人中心 4.获取个人中心余额 5.进入商城 6.道具消费 
///           7.商品购买 8.进入充值中心 9.获取充值状态  10.进入用户反馈 11.分页获取系统消息 
/// 
public class DJGameManager : MonoBehaviour {


	/// <summary>
	/// Passes the given Unity object name to the activity unchanged; no check is made on the string
	/// here.
	/// </summary>
	public static void init(string unity3DObjName){

		// Both Java references are disposed when the using block ends, even when a later method
		// returns from inside the block.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("init",unity3DObjName);
		}

	}

	/// <summary>
	/// The orientation integer is handed to the activity as-is, with no range check on this side.
	/// </summary>
	public static void setRequestedOrientation(int orientation ){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("setRequestedOrientation",orientation);
		}

	}

	public static void setNavigationBarEnabled(bool enabled){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("setNavigationBarEnabled",enabled);
		}

	}

	///功能1：进入个人中心
	public static void enterUserCenter(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("enterUserCenter");
		}
		
	}
	
	///功能2：登录账号
	public static void login(){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("login");
		}

	}

	///功能3：切换账号
	public static void switchAccount(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("switchAccount");
		}

	}

	///获取游戏是否已登录，已登录返回true，未登录返回false
	public static bool isUserLogin(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Call<bool> returns the Java method's boolean; the return inside using still disposes
			// both references before leaving.
			return currActivity.Call<bool>("isUserLogin");
		}

	}

	///获取游戏的账号
	public static int getUserId(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The account is returned as an int, exactly as the Java method reports it.
			return currActivity.Call<int>("getUserId");
		}
	}

	///获取游戏的用户名
	public static string getUserName(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			return currActivity.Call<string>("getUserName");
		}
	}

	///获取游戏的登录会话
	public static string getSession(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			return currActivity.Call<string>("getSession");
		}

	}

	///获取账号管理详情
	public static void getAccountDetail(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("getAccountDetail");
		}
		
	}

	///功能4：获取个人中心余额(3.0版本废弃)
	public static float getUserBalance(){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The balance comes back as a float from the activity.
			return currActivity.Call<float>("getUserBalance");
		}
		
	}

	///功能5：进入商城
	public static void enterShoppingMall(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("enterShoppingMall");
		}

	}
	
	///功能6：消费道具
	public static void consumeGoods(int goodsId,int count){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Goods ID and count are passed as two ints in that order, which must match the Java
			// signature.
			currActivity.Call("consumeGoods",goodsId,count);
		}

	}
	
	///功能7：购买道具
	public static void purchaseGood(int id, int count, string extra){
		// The C# name is purchaseGood, but the Java method invoked is purchaseGoods, so search for
		// both names when tracing a purchase.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("purchaseGoods",id,count,extra);
		}
	}

	///功能8：购买自定义道具
	///id-道具ID，name-道具名称，price-道具价格，promotionPrice-优惠价格，unit-数量单位
	///count-数量，amount-交易量, extra-透传参数
	public static void purchaseCustomGoods(int id, string name, float price, float promotionPrice,
	                                       string unit, int count, float amount, string extra){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// All eight arguments are passed positionally, so their order and types (int, string,
			// float, float, string, int, float, string) must stay aligned with the Java method.
			currActivity.Call("purchaseCustomGoods",id,name,price,promotionPrice,unit,count,amount,extra);
		}
	}

	
	///分页获取已购买道具
	///consumptionType -1:所有道具，0:游戏内玩家自行消费的道具，1:游戏外玩家自行消费的道具
	///categoryId - 商品分类（0表示获取全部，其他表示指定分类）
	///page-页数，itemCountPerPage-每页获取记录数[1~25]
	public static void getPurchasedGoodsList(string consumptionType, int categoryId, int page,
	                                         int itemCountPerPage){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// consumptionType is sent as a string even though its documented values are numbers,
			// e.g. "-1" for all goods; the 1 to 25 page-size range is not enforced here.
			currActivity.Call("getPurchasedGoodsList",consumptionType,categoryId,page,itemCountPerPage);
		}

	}

	///获取订单状态信息
	///orderId-订单ID
	public static void getGoodsOrderStatus(string orderId){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The order ID is forwarded untouched; the status arrives later, not as a return
			// value.
			currActivity.Call("getGoodsOrderStatus",orderId);
		}
	}



	///功能9:进入充值中心
	///URechargeId-开发者自定义的充值订单ID，长度32位
	///extra - 自定义参数（如果该自定义参数中有中文保存到服务端的时候必须使用encodeURIComponent方法进行Encode）
	public static void enterRechargeCenter(string uRechargeId, string extra){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// This overload and the next call the same Java name; the argument count (two or
			// three) decides which Java overload runs.
			currActivity.Call("enterRechargeCenter",uRechargeId,extra);
		}
	}

	///功能9:进入充值中心(同上，可设置充值金额，单位是分)
	///URechargeId-开发者自定义的充值订单ID，长度32位
	///extra - 自定义参数（如果该自定义参数中有中文保存到服务端的时候必须使用encodeURIComponent方法进行Encode）
	///amount - 充值金额，单位是分
	public static void enterRechargeCenter(string uRechargeId, string extra, int amount)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// amount is passed as an int, so a value such as 600 means 600 fen, not a fractional
			// yuan.
			currActivity.Call("enterRechargeCenter",uRechargeId,extra,amount);
		}
	}

	///功能10:获取充值状态（3.0版本废弃）
	///rechargeId-DJ玩吧充值中心订单ID
	///URechargeId-开发者自定义的充值订单ID,长度32位
	public static void getRechargeStatus(string rechargeId , string uRechargeId){

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The platform order ID goes first and the game's own order ID second; swapping them
			// would send mismatched IDs.
			currActivity.Call("getRechargeStatus",rechargeId,uRechargeId);
		}

	}
	
	///功能11:进入用户反馈
	public static void enterFeedback(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currActivity.Call("enterFeedback");
		}
	}

	///功能12:分页获取系统站内信
	///page-页数，itemCountPerPage-每页获取记录数[1~25]
	public static void getMessage(int page , int itemCountPerPage){
	    
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// page and itemCountPerPage go through unchecked, so values outside 1 to 25 reach the
			// Java side as given.
			currActivity.Call("getMessage",page,itemCountPerPage);
		}
		
	}

}
