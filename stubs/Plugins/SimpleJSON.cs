// Stand-in for the SimpleJSON plugin: the members GameManager calls, handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal readonly JsonElement element;
		internal JSONNode(JsonElement element) { this.element = element; }

		/// <summary>
		/// A missing key gives plain null here, while SimpleJSON returns a placeholder node that
		/// only compares equal to null.
		/// </summary>
		public JSONNode this[string key] =>
			element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var value) ? new JSONNode(value) : null;

		public JSONArray AsArray => element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : null;

		public static implicit operator string(JSONNode node) =>
			node == null ? null : node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		internal JSONArray(JsonElement element) : base(element) { }

		public IEnumerator GetEnumerator()
		{
			foreach (var item in element.EnumerateArray()) yield return new JSONNode(item);
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}
}
