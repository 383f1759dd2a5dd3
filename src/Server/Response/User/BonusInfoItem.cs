using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.User
{
	/// <summary>
	/// How one bonus is offered in its popup, as bonus_all_info.json describes it: the bonus
	/// sys name, the payment type it leads to, its sum, whether it belongs to the game hall, the
	/// background image and the popup's controls. Each popup section is a list of variants; the
	/// popup shows the variants with one index across sections.
	/// </summary>
	public sealed class BonusInfoItem
	{
		[JsonProperty(PropertyName = "sysname")]
		public string SysName;

		/// <summary>
		/// Payment type abbreviation the bonus leads to in the cashier: "cc", "qiwi" or "mk".
		/// </summary>
		[JsonProperty(PropertyName = "payment_type")]
		public string PaymentType;

		[JsonProperty(PropertyName = "sum")]
		public int Sum;

		/// <summary>
		/// True for a bonus of the game hall, which is taken without the cashier.
		/// </summary>
		[JsonProperty(PropertyName = "game_hall")]
		public bool GameHall;

		/// <summary>
		/// Absolute URL of the popup's background image.
		/// </summary>
		[JsonProperty(PropertyName = "image")]
		public string ImageUrl;

		/// <summary>
		/// Each control is {"text": localization key, "size": font size, "anchor":
		/// {"left","right","bottom","top"}}.
		/// </summary>
		[JsonProperty(PropertyName = "header")]
		public List<BonusPopupControl> Header;

		[JsonProperty(PropertyName = "main_text")]
		public List<BonusPopupControl> MainText;

		[JsonProperty(PropertyName = "central_text")]
		public List<BonusPopupControl> CentralText;

		[JsonProperty(PropertyName = "additional_text")]
		public List<BonusPopupControl> AdditionalText;

		[JsonProperty(PropertyName = "additional_second_text")]
		public List<BonusPopupControl> AdditionalSecondText;

		[JsonProperty(PropertyName = "get_button")]
		public List<BonusPopupControl> GetButton;

		public BonusInfoItem()
		{
		}

		public override string ToString()
		{
			return string.Format("SysName: {0}, PaymentType: {1}, Sum: {2}, GameHall: {3}, ImageUrl: {4}", SysName, PaymentType, Sum, GameHall, ImageUrl);
		}
	}
}
