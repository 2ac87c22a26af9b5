/*
 * Plays a randomised toss of an object. MakeJump raises the sprite's sorting order and starts a
 * two-second coroutine that moves the object along a gravity-bent path while spinning the sprite.
 * ResetJump stops it and restores the cached start position, sorting order and rotation. Start
 * caches the position and Awake caches the sorting order, and each call disposes the previous
 * coroutine so only one runs at a time.
 */
using System.Collections;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class Jump : MonoBehaviour
{
	public Vector3 DirectionRandomFrom;
	public Vector3 DirectionRandomTo;
    public SpriteRenderer SpriteRenderer;
	public float Gravity = 1;
	public Vector3 RotationDirection;
	public float SmoothTime;
    private Vector3 _startPos;
	private int _initSorting;
	private readonly float convertedTime = 200;
	private float _smooth;

	#region System

	private void Start()
	{
		_startPos = transform.localPosition;
	}

	private void Awake()
	{
		_initSorting = SpriteRenderer.sortingOrder;
	}

    #endregion

    #region Public

    public void ResetJump()
    {
        if (disposable != null)
        {
            disposable.Dispose();
        }

		transform.localPosition = _startPos;
		SpriteRenderer.sortingOrder = _initSorting;
		SpriteRenderer.transform.localEulerAngles = Vector3.zero;
	}

    public void MakeJump(int addSorting = 10)
    {
        if (disposable != null)
        {
            disposable.Dispose();
        }

		// The offset is added to the cached base, not to the current order, so repeated jumps
		// don't keep climbing: a base of 5 with the default 10 gives 15 every time.
		SpriteRenderer.sortingOrder = _initSorting + addSorting;
        disposable = Observable.FromCoroutine(DOJump).Subscribe();
    }

    #endregion

    #region Privates

    private System.IDisposable disposable;

    private IEnumerator DOJump()
    {
		transform.localPosition = _startPos;

		var time = 2.0f;
		var t = 0f;
		// Only the x and y of the range vectors are used.
		Vector2 moveDirection = new Vector2( 
			Random.Range(DirectionRandomFrom.x, DirectionRandomTo.x),
			Random.Range(DirectionRandomFrom.y, DirectionRandomTo.y)
		);
		
		// The spin direction flips with the horizontal direction and scales with the initial
		// vertical speed, so a steeper toss spins faster.
		var rotate = moveDirection.x > 0 ? RotationDirection : -RotationDirection;
		rotate *= moveDirection.y ;

        while (t < time)
        {
			t += Time.deltaTime;
			// The whole vector is applied each frame, while only y decays by Gravity per second: y
			// 0.1 with Gravity 1 and deltaTime 0.02 becomes 0.08 and moves the object 0.08 this
			// frame.
			moveDirection.y -= Gravity * Time.deltaTime;
			transform.Translate(moveDirection, Space.Self);

			// Example: deltaTime 0.02 and SmoothTime 0.5 give 0.02 × 0.5 × 200 = 2 times the
			// rotation vector this frame.
			_smooth =  Time.deltaTime * SmoothTime * convertedTime;
			SpriteRenderer.transform.Rotate(rotate * _smooth, Space.Self);

			yield return null;
        }
    }

    #endregion
}
