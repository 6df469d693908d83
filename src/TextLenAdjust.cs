using UnityEngine;
using UnityEngine.UI;

public class TextLenAdjust  {


	public static float GetTextWidth(Text textComponent)  
	{  
		Font font = textComponent.font;  
		int fontSize = textComponent.fontSize;  
		FontStyle style = textComponent.fontStyle;  
		string text = textComponent.text;  
		return GetTextWidth(font, fontSize, text, style);  
	}  

	public static float GetTextWidth(Font font, int fontSize, string text, FontStyle style = FontStyle.Normal)  
	{  
		
		// assumes you don't care about special cases like if your text has new line characters or text wrapping  
		
		float textWidth = 0f;  
		// Glyphs must be in the font texture at this size and style before GetCharacterInfo can
		// report them.
		font.RequestCharactersInTexture(text, fontSize, style);  
		
		CharacterInfo characterInfo;  
		for (int i = 0; i < text.Length; i++)  
		{  
			font.GetCharacterInfo(text[i], out characterInfo, fontSize, style);  
			// Width is the sum of glyph advances; an empty string gives 0.
			textWidth += characterInfo.advance;  
		}  
		return textWidth;  
	}  
}
