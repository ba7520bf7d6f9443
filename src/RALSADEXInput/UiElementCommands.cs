/*
 * Commands that edit UI elements found through the shared canvases and rectTransforms lookups,
 * keyed first by canvas_id and then by element id. UiElementCommand.Do checks that the canvas
 * exists and then calls DoUiElement. SetUiElementCommand also resolves the element's RectTransform
 * and passes it to DoRectTransform, where each subclass changes one property or removes the
 * element. The image and text commands fill a RectTransform they are given with an Image or Text
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALSADEX;

namespace RALSADEXInput
{
	 public abstract class UiElementCommand : UiCommand
	{
		public int id;

		protected abstract void DoUiElement();

		/// <summary>
		/// Being sealed, this check and the isDone step cannot be skipped by subclasses.
		/// </summary>
		public override sealed void Do()
		{
			if (!canvases.ContainsKey(canvas_id))
				SendLogMessages.LogError("UI canvas " + canvas_id + " not found.", this.GetType());
			else
				DoUiElement();

			// isDone is set whether or not the canvas was found, so a failed lookup still
			// completes the command.
			isDone = true;
		}
	}

	 public abstract class SetUiElementCommand : UiElementCommand
	{
		protected override sealed void DoUiElement()
		{
			 if (!rectTransforms[canvas_id].ContainsKey(id))
			{
				SendLogMessages.LogError("UI element not found: " + id, this.GetType());
				return;
			}

			 DoRectTransform(rectTransforms[canvas_id][id]);
		}

		protected abstract void DoRectTransform(RectTransform rect);
	}

	 public abstract class AddUiImageCommand : AddUiCommand
	{
		public Vector2 scale_factor = Vector2.one;
		public string image;
		public Vector2Int size;

		protected override sealed void DoRectTransform(RectTransform rect)
		{
			// The image string is base64-decoded bytes, which LoadImage decodes into the texture.
			var texture = new Texture2D(size.x, size.y, GetTextureFormat(), false);
			ImageConversion.LoadImage(texture, System.Convert.FromBase64String(image));
			texture.Apply();
			
			var img = rect.gameObject.AddComponent<Image>();
			// With a pivot of (0,0), the sprite is anchored at its bottom-left corner.
			img.sprite = Sprite.Create(texture, new Rect(0f, 0f, size.x, size.y), new Vector2(0, 0));
			img.type = Image.Type.Simple;
			// The size on screen is the pixel size times the scale, e.g. 64x32 with scale (2, 0.5)
			// gives 128x16.
			rect.sizeDelta = new Vector2(size.x * scale_factor.x, size.y * scale_factor.y);

			DoImage(img);
		}

		protected abstract TextureFormat GetTextureFormat();
		protected abstract void DoImage(Image img);
	}

	 public class AddUiText : AddUiCommand
	{
		public string text;
		public int font_size = 14;
		public Color color = Color.white;

		protected override void DoRectTransform(RectTransform rect)
		{
			var t = rect.gameObject.AddComponent<Text>();
			t.supportRichText = true;
			t.color = color;
			t.text = text;
			t.fontSize = font_size;
			t.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			// The rect is fitted to the text's preferred size, so the element hugs its content.
			rect.sizeDelta = new Vector2(t.preferredWidth, t.preferredHeight);
			// With raycastTarget off, the label does not block pointer input to elements behind
			// it.
			t.raycastTarget = false;
		}

		protected override string GetName()
		{
			return text;
		}
	}

	 public class DestroyUiElement : SetUiElementCommand
	{
		protected override void DoRectTransform(RectTransform rect)
		{
			// The entry is removed from the lookup even when the object is already gone.
			if (rect != null)
				UnityEngine.Object.Destroy(rect.gameObject);
			rectTransforms[canvas_id].Remove(id);
		}
	}

	 public class SetUiColor : SetUiElementCommand
	{
		public Color color;

		protected override void DoRectTransform(RectTransform rect)
		{
			// Graphic covers both Image and Text, so either kind of element can be recoloured.
			var graphic = rectTransforms[canvas_id][id].gameObject.GetComponent<Graphic>();
			if (graphic == null)
			{
				SendLogMessages.LogError("Cannot set the UI element's color because it is not a graphic: " + id, this.GetType());
				return;
			}
			
			graphic.color = color;
		}
	}

	 public class SetUiElementDepth : SetUiElementCommand
	{
		public float depth;

		protected override void DoRectTransform(RectTransform rect)
		{
			var pos = rect.localPosition;
			// Only z changes, so the on-screen x and y are kept.
			rect.localPosition = new Vector3(pos.x, pos.y, depth);
		}
	}

	 public class SetUiElementPosition : SetUiElementCommand
	{
		public Vector2Int position = Vector2Int.zero;

		protected override void DoRectTransform(RectTransform rect)
		{
			rect.anchoredPosition = position;
		}
	}

	 public class SetUiElementRotation : SetUiElementCommand
	{
		public float angle;

		protected override void DoRectTransform(RectTransform rect)
		{
			var rot = rect.localEulerAngles;
			// The element's x and y angles are kept and only the in-plane z angle is replaced.
			rect.localRotation = Quaternion.Euler(rot.x, rot.y, angle);
		}
	}

	 public class SetUiElementSize : SetUiElementCommand
	{
		public Vector2Int size;

		protected override void DoRectTransform(RectTransform rect)
		{
			rect.sizeDelta = size;
		}
	}

	 public class SetUiText : SetUiElementCommand
	{
		public string text;

		protected override void DoRectTransform(RectTransform rect)
		{
			var t = rectTransforms[canvas_id][id].gameObject.GetComponent<Text>();
			if (t == null)
			{
				SendLogMessages.LogError("UI text element not found: " + id, this.GetType());
				return;
			}
			
			t.text = text;
			// The rect is refitted after the text changes, as in AddUiText.
			rect.sizeDelta = new Vector2(t.preferredWidth, t.preferredHeight);
		}
	}
}
