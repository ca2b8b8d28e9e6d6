/*
 * Reads text style settings from JSON and looks them up by name. TextStyle carries the font, size,
 * colours, and the outline, glow, underlay, face and spacing values; its unSerialize fills every
 * field from one JSON object and resolves the font through LoadFont. TextStyles keeps a dictionary
 * keyed by style name, seeded with a default "System" style, adds or replaces entries from a
 * "fontStyles" array, and returns "System" for unknown names. Both serialize methods write
 * nothing.
 */
using System;
using System.Collections.Generic;
using App.Config;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace Support
{
	public class TextStyle : ISerializable
	{
		public Str myName = Str.create("System");
		/// <summary>
		/// The initialiser calls LoadFont with "Arial", so each new TextStyle, even one about to be
		/// filled by unSerialize, starts with the built-in font and skips the resource manager.
		/// </summary>
		public Font myFont = LoadFont(Str.create("Arial"));
		public int mySize = 24;
		public Color myColor = Color.white;
		public Color myOutlineColor = Color.white;
		public FontStyle myFontStyle = FontStyle.Normal;
		public float myOutlineWidth = 0.0f;
		public float myOutlineSoftness = 0.0f;

		public bool myGlowEnable = false;
		public Color myGlowColor = Color.white;
		public float myGlowOffset = 0.0f;
		public float myGlowInner = 0.0f;
		public float myGlowOuter = 0.0f;
		public float myGlowPower = 0.0f;

		public bool myUnderlayEnable = false;
		public Color myUnderlayColor = Color.white;
		public float myUnderlayOffsetX = 0.0f;
		public float myUnderlayOffsetY = 0.0f;
		public float myUnderlayDilate = 0.0f;
		public float myUnderlaySoftness = 0.0f;

		public float myFaceDilate = 0.0f;
		public float myFaceSoftness = 0.0f;

		public float myLineSpacing = 0.0f;
		public float myWordSpacing = 0.0f;
		public float myCharSpacing = 0.0f;

		public void serialize(JsonSerializer serializer)
		{
		}

		public void unSerialize(JsonSerializer serializer)
		{
			// Only the outline, glow and underlay colour reads pass a "#FFFFFF" default; every
			// other key, "color" included, relies on whatever the serializer returns when the key
			// is absent.
			myName = Str.create(serializer.getString("name"));
			Str fontName = Str.create(serializer.getString("font"));
			myFont = LoadFont(fontName);
			mySize = serializer.getInt("fontSize");
			myFontStyle = SerializerHelper.fontStyleFromString(serializer.getString("fontStyle"));
			myColor = StringUtils.fromHex(serializer.getString("color"));

			myOutlineColor = StringUtils.fromHex(serializer.getString("outlineColor", "#FFFFFF"));
			myOutlineWidth = serializer.getFloat("outlineWidth");
			myOutlineSoftness = serializer.getFloat("outlineSoftness");

			myGlowEnable = serializer.getBool("glowEnable");
			myGlowColor = StringUtils.fromHex(serializer.getString("glowColor", "#FFFFFF"));
			myGlowOffset = serializer.getFloat("glowOffset");
			myGlowInner = serializer.getFloat("glowInner");
			myGlowOuter = serializer.getFloat("glowOuter");
			myGlowPower = serializer.getFloat("glowPower");

			myUnderlayEnable = serializer.getBool("underlayEnable");
			myUnderlayColor = StringUtils.fromHex(serializer.getString("underlayColor", "#FFFFFF"));
			myUnderlayOffsetX = serializer.getFloat("underlayOffsetX");
			myUnderlayOffsetY = serializer.getFloat("underlayOffsetY");
			myUnderlayDilate = serializer.getFloat("underlayDilate");
			myUnderlaySoftness = serializer.getFloat("underlaySoftness");

			myFaceDilate = serializer.getFloat("faceDilate");
			myFaceSoftness = serializer.getFloat("faceSoftness");

			myLineSpacing = serializer.getFloat("lineSpacing");
			myWordSpacing = serializer.getFloat("wordSpacing");
			myCharSpacing = serializer.getFloat("charSpacing");
		}

		public static Font LoadFont(Str name)
		{
			// Any name but "Arial" is tried as "Fonts/" plus the name through the resource
			// manager; if that returns null, or the name is "Arial", the built-in Arial.ttf is
			// returned. Example: "Title" gives the Fonts/Title asset when it loads, otherwise
			// Arial.
			if (name.String != "Arial")
			{
				var fontResource = GameServices.resourceManager.load<Font>(Str.create("Fonts/" + name.String));
				if (fontResource != null)
				{
					return fontResource.getAsset();
				}
			}

			return (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
		}
	}

	public class TextStyles : ISerializable
	{
		private readonly Dictionary<Str, TextStyle> myFontStyles = new Dictionary<Str, TextStyle>();

		public TextStyles()
		{
			// Seeds the "System" entry that GetStyle falls back on; a JSON style named "System"
			// replaces its value, and no code removes the key.
			myFontStyles.Add(Str.create("System"), new TextStyle());
		}

		public string[] GetFontNames()
		{
			// Keys come out in the dictionary's enumeration order, which need not match the order
			// the styles appeared in the JSON.
			Str[] keysArr = new Str[myFontStyles.Count];
			myFontStyles.Keys.CopyTo(keysArr, 0);
			String[] names = new string[myFontStyles.Count];
			for (int i = 0; i < keysArr.Length; i++)
			{
				names[i] = keysArr[i].String;
			}

			return names;
		}

		public TextStyle GetStyle(Str name)
		{
			TextStyle style;
			myFontStyles.TryGetValue(name, out style);
			// An unknown name leaves style null, so the "System" style is returned in its place
			// rather than throwing.
			if (style == null)
			{
				return myFontStyles[Str.create("System")];
			}

			return style;
		}

		public void serialize(JsonSerializer serializer)
		{
		}

		public void unSerialize(JsonSerializer serializer)
		{
			// A missing "fontStyles" array leaves the styles unchanged; entries are merged into
			// the existing ones, so a second call keeps styles from the first unless their names
			// repeat.
			JsonSerializer.Array fontStyles1 = serializer.getArray("fontStyles");
			if (fontStyles1 != null)
			{
				for (int i = 0; i < fontStyles1.size(); i++)
				{
					JsonSerializer textStyleSerializer = fontStyles1.getItem(i);
					TextStyle style = new TextStyle();
					style.unSerialize(textStyleSerializer);
					// A later style of the same name, "System" included, replaces the earlier one.
					myFontStyles[style.myName] = style;
				}
			}
		}
	}
}
