namespace Galbenia.Web.Api
{
	/// <summary>
	/// ApiErrorCode分类：
	/// -1xx 调用参数错误（408）
	/// 执行API错误（500）
	/// </summary>
	public enum ApiCode
	{
		/// <summary>
		/// NULL is 0, so an ApiCode field that was never assigned reads as NULL rather than
		/// SUCCESS.
		/// </summary>
		NULL = 0,
		/// <summary>
		/// Values are written out explicitly because the integer is what goes back to the caller.
		/// Renumbering a member changes what clients receive.
		/// </summary>
		SUCCESS = 1,

		#region OpenApi错误
		/// <summary>
		/// 0xx 执行API错误（500）//① 系统运行错误
		/// </summary>
		ExceptionError = 2,
		/// <summary>
		/// AppId, AppSecret and Token codes 3–5 report bad values. The matching *IsEmpty codes
		/// 19–21 report missing values.
		/// </summary>
		AppIdError = 3,
		AppSecretError = 4,
		TokenError = 5,
		/// <summary>
		/// 签名验证失败
		/// </summary>
		SignValidateFailed = 6,
		#endregion

		#region Api请求错误
		/// <summary>
		/// 1xx 调用参数错误（408）//请求错误
		/// </summary>
		ContentTypeError = 7,
		/// <summary>
		/// Codes 7–39 are request and business errors. Keep each value fixed once it is published.
		/// </summary>
		VersionIsEmpty = 8,
		TimeStampIsEmpty = 9,
		ApiMethodIsEmpty = 10,
		ParseApiMethodFailed = 11,
		ApiMethodNotExists = 12,
		ApiMethodParameterError = 13,//参数错误/解密失败
		MethodTypeError = 14,
		ExecuteFailed = 15,// 业务处理失败
		ContentIsEmpty = 16,
		SignIsEmpty = 17,
		TimeStampFormatError = 18,
		AppIdIsEmpty = 19,
		AppSecretIsEmpty = 20,
		TokenIsEmpty = 21,
		ApiBindingException = 22,
		AllocateTokenException = 23,
		RefreshTokenException = 24,
		/// <summary>
		/// Token已过期
		/// </summary>
		TokenExpired = 25,
		/// <summary>
		/// 生成签名出错
		/// </summary>
		GenSignError = 26,
		/// <summary>
		/// 商品类型保存时异常
		/// </summary>
		SavePtypeException = 27,
		/// <summary>
		/// 商品类型保存失败
		/// </summary>
		SavePtypeFailed = 28,
		/// <summary>
		/// 获取商品类型信息失败
		/// </summary>
		GetPtypeInfoException = 29,
		/// <summary>
		/// Btype, Etype and Dtype each follow the Ptype pattern of save exception, save failed and
		/// get-info exception. For example, Btype uses 30, 31 and 32.
		/// </summary>
		SaveBtypeException = 30,
		SaveBtypeFailed = 31,
		GetBtypeInfoException = 32,
		SaveEtypeException = 33,
		SaveEtypeFailed = 34,
		GetEtypeInfoException = 35,
		SaveDtypeException = 36,
		SaveDtypeFailed = 37,
		GetDtypeInfoException = 38,
		/// <summary>
		/// 请求参数或返回数据的设值格式错误
		/// </summary>
		Format_Error = 39,
		#endregion

		#region OpenApi违例错误
		/// <summary>
		/// -xxx 调用参数错误（408）// 验证失败  协商失败/无效的客户端
		/// </summary>
		EncryptionContentKey_ERROR = -100,
		/// <summary>
		/// Negative codes form a separate group. Code after an ApiCode should not assume every
		/// failure is positive.
		/// </summary>
		ArgsError = -101,
		SignTypeIsError = -102,
		/// <summary>
		/// 业务异常
		/// </summary>
		BusinessException = -103,
		/// <summary>
		/// 客户端请求AES密钥无效
		/// </summary>
		AESKey_Error = -105,
		#endregion
	}
}
