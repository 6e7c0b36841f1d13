// Stand-in for Fabric's MiniJSON: JSON text to dictionaries, lists, numbers, strings and booleans.
using System.Collections.Generic;
using System.Text.Json;

namespace Fabric.Internal.ThirdParty.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long,
		/// other numbers double, then string, bool or null. Text that is not JSON gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
				using (JsonDocument doc = JsonDocument.Parse(json, options))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
