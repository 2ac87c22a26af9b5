/*
 * Pooled view for one puzzle edge. Set places and scales the line sprites between two vertex views
 * and fades them in. Passed, the number of times the edge has been drawn, decides which sprites
 * are colored, and Finish reports whether that count has reached what the edge needs. Repeat edges
 * need two passes and show a number sprite; other edges need one.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class OneLine_EdgeView : FenraroPoolItemView
{
	public IntReactiveProperty Index;
	public BoolReactiveProperty Repeat;
	public BoolReactiveProperty LockDirection;
	public SpriteRenderer Line1;
	public SpriteRenderer Line2;
	public SpriteRenderer LineNumber;
	public SpriteRenderer Lock;
	public Sprite[] NumberSprites;
	public Sprite[] LineSprites;
	public Sprite DefaultLineSprite;
	public ReactiveProperty<OneLine_VerticeView> Vertice1 = new ReactiveProperty<OneLine_VerticeView>();
	public ReactiveProperty<OneLine_VerticeView> Vertice2 = new ReactiveProperty<OneLine_VerticeView>();
	public float _spriteRatio;
	private int _color;
	public float LineWidth = 0.5f;
	public IntReactiveProperty Passed = new IntReactiveProperty();

	protected override void Register()
	{
		base.Register();
		// Line scale is the distance times this ratio: a sprite 200 pixels wide gives 0.5, so
		// vertices 3 units apart give an x scale of 1.5.
		_spriteRatio = (50 * 2) / DefaultLineSprite.rect.width;
		Display.Subscribe((data) => { gameObject.SetActive(data); });
		Passed.Subscribe((data) =>
		{
			// A repeat edge shows NumberSprites[1] at 0 passes, colors Line2 and shows
			// NumberSprites[0] at 1 pass, and colors both lines and hides the number at 2 passes.
			// Counts above the needed passes leave the sprites unchanged.
			if (Repeat.Value)
			{
				Line1.sortingOrder = 2;
				if (data == 0)
				{
					Line1.sprite = DefaultLineSprite;
					Line2.sprite = DefaultLineSprite;
					LineNumber.gameObject.SetActive(true);
					LineNumber.sprite = NumberSprites[1];
				}
				else if (data == 1)
				{
					Line1.sprite = DefaultLineSprite;
					Line2.sprite = LineSprites[_color];
					LineNumber.gameObject.SetActive(true);
					LineNumber.sprite = NumberSprites[0];
				}
				else if (data == 2)
				{
					Line1.sprite = LineSprites[_color];
					Line2.sprite = LineSprites[_color];
					LineNumber.gameObject.SetActive(false);
				}
			}
			else
			{
				Line1.sortingOrder = 1;
				if (data == 0)
				{
					Line1.sprite = DefaultLineSprite;
				}
				else if (data == 1)
				{
					Line1.sprite = LineSprites[_color];
				}
			}

		});
	}

	public bool Finish()
	{
		// && binds before ||, so a repeat edge is finished at exactly 2 passes and any other edge
		// at exactly 1.
		return this.Repeat.Value && Passed.Value == 2 || !this.Repeat.Value && Passed.Value == 1;
	}

	public void Set(OneLine_VerticeView vertice1, OneLine_VerticeView vertice2, int colorIndex, bool repeat, bool lockDirection)
	{
		_color = colorIndex;
		Repeat.Value = repeat;
		LockDirection.Value = lockDirection;
		Vertice1.Value = vertice1;
		Vertice2.Value = vertice2;
		Vector3 pos1 = Vertice1.Value.Point.GetPos();
		Vector3 pos2 = Vertice2.Value.Point.GetPos();
		transform.localPosition = Vector3.Lerp(pos1, pos2, 0.5f);
		// This works out to 0.2 × (pos1 − pos2): with pos1 (0,0) and pos2 (5,0) it is (−1, 0), a
		// fifth of the edge length toward Vertice1.
		Lock.transform.localPosition = Vector3.Lerp(pos1, pos2, 0.5f) - Vector3.Lerp(pos1, pos2, 0.7f);
		Vector3 direction = pos1 - pos2;
		// Line1 uses the full LineWidth and Line2 uses half of it; both start transparent and fade
		// in over 0.4 s after a 0.4 s delay.
		Line1.transform.localScale = new Vector3(direction.magnitude * _spriteRatio, LineWidth, 1);
		Line1.sprite = DefaultLineSprite;
		Line1.color = Line1.color.Fade(0);
		Line1.DOFade(1f, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.4f);
		Line1.transform.localEulerAngles = MyVectorExtensions.Angle(direction);

		Lock.gameObject.SetActive(lockDirection);
		if (lockDirection)
		{
			Lock.transform.localEulerAngles = MyVectorExtensions.Angle(direction);
			Lock.color = Lock.color.Fade(0);
			Lock.DOFade(1f, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.4f);
		}

		if (repeat)
		{
			Line2.gameObject.SetActive(true);
			Line2.transform.localScale = new Vector3(direction.magnitude * _spriteRatio, LineWidth / 2, 1);
			Line2.sprite = DefaultLineSprite;
			Line2.color = Line2.color.Fade(0);
			Line2.DOFade(1f, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.4f);
			LineNumber.color = LineNumber.color.Fade(0);
			LineNumber.DOFade(1f, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.4f);
			Line2.transform.localEulerAngles = MyVectorExtensions.Angle(direction);
			LineNumber.sprite = NumberSprites[1];
			LineNumber.gameObject.SetActive(true);
		}
		else
		{
			Line2.gameObject.SetActive(false);
			LineNumber.gameObject.SetActive(false);
		}

		// Reset last so the Passed subscriber redraws the sprites for the new repeat setting, even
		// when a pooled edge already holds zero passes.
		Passed.SetValueAndForceNotify(0);
	}

	public override void ResetItem()
	{
		base.ResetItem();
		// ReactiveProperty only notifies on a change, so this redraws nothing if the count was
		// already 0; Set forces the redraw when the item is reused.
		Passed.Value = 0;
	}
}
