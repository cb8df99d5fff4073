using System.Configuration;
using System.Collections.Generic;

namespace DP900sqlite_202005.Code
{
	internal sealed partial class gfDataGridViewSetting : ApplicationSettingsBase
	{
		[UserScopedSetting]
		[DefaultSettingValue("")]
		[SettingsSerializeAs(SettingsSerializeAs.Binary)]
		public Dictionary<string, List<ColumnOrderItem>> ColumnOrder
		{
			get
			{
				return this["ColumnOrder"] as Dictionary<string, List<ColumnOrderItem>>;
			}
			set
			{
				this["ColumnOrder"] = value;
			}
		}
	}
}
