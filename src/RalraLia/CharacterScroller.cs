using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalraLia
{
	public class CharacterScroller : MonoBehaviour
	{
		[Header("Scroller Config")]
		public float MinScale = 1;
		public float MaxScale = 1.5f;
		public float CharacterSpace = 3;
		public float MoveForwardAmount = 2;
		public float SwipeThresholdX = 5;
		public float SwipeThresholdY = 30;
		public float RotateSpeed = 30f;			// Tốc độ xoay của nhân vật
		public float SnapTime = 0.3f;			// Nhân vật snap phải snap đến điểm giữa trong bao lâu
		public float ResetRotateSpeed = 180f;	// Bao lâu nhân vật xoay trở về hướng ban đầu

		// Scroll
		[Range(0.1f, 1f)]
		public float ScrollSpeedFactor = 0.25f;	// Hệ số giảm tốc của lướt nhân vật
		public Vector3 CenterPoint;
		public Vector3 OriginalScale = Vector3.one;
		public Vector3 OriginalRotation = Vector3.zero;

		/// <summary>
		/// Nhân vật hiện tại, nằm điểm giữa màn hình
		/// </summary>
		CharacterOnScroll CurrentCharacter
		{
			// The new character is selected before the previous one is unselected. Reassigning the
			// same character raises OnSelect again.
			set
			{
				mCurrentCharacter = value;
				if (mCurrentCharacter != null)
				{
					mCurrentCharacter.OnSelect();
				}
				if (mLastCurrentCharacter != mCurrentCharacter)
				{
					if (mLastCurrentCharacter != null)
						mLastCurrentCharacter.OnUnselect();
				}
			}
		}
		CharacterOnScroll mCurrentCharacter;
		CharacterOnScroll mLastCurrentCharacter;

		IEnumerator mRotateCoroutine;
		
		List<CharacterOnScroll> mListCharacter = new List<CharacterOnScroll>();

		// Scroll character variable
		Vector3 mStartPos, mEndPos;
		float mStartTime, mEndTime;
		bool mIsCurrentCharacterRotating = false;
		bool mHasMoved = false;

		/// <summary>
		/// Nhân vật hiện tại index trong list
		/// </summary>
		public int CurrentIndex
		{
			// Returns -1 when no character is current.
			get
			{
				return mListCharacter.FindIndex(x=> x == mCurrentCharacter);
			}
		}

		#region Public API

		/// <summary>
		/// Khởi tạo prefab character
		/// </summary>
		/// <param name="characterPaths"></param>
		public void Init(List<string> characterPaths)
		{
			// Each prefab must carry both CharacterOnScroll and a Rigidbody. Calling Init again
			// adds the characters a second time.
			for (int i = 0; i < characterPaths.Count; i++)
			{
				CharacterOnScroll character = Instantiate(Resources.Load<CharacterOnScroll>(characterPaths[i]), CenterPoint, Quaternion.Euler(OriginalRotation.x, OriginalRotation.y, OriginalRotation.z));

				// Mỗi instance lưu lại trong list
				mListCharacter.Add(character);

				Rigidbody rb = character.GetComponent<Rigidbody>();
				rb.useGravity = false;
				// Kinematic and without gravity, so physics never moves them and only this script
				// positions them.
				rb.isKinematic = true;
				character.transform.localScale = OriginalScale;
				// Characters are laid out to the right of the centre. With CharacterSpace 3, index
				// 2 sits at CenterPoint.x + 6.
				character.transform.position = CenterPoint + new Vector3(i * CharacterSpace, 0, 0);
				// Assigning parent keeps the world position set above.
				character.transform.parent = transform;
				character.Init(i);
			}
		}
		
		/// <summary>
		/// Hiển thị character được chọn
		/// </summary>
		/// <param name="currentCharacterIndex"></param>
		public void Show(int currentCharacterIndex)
		{
			// The index must be in range for mListCharacter.
			gameObject.SetActive(true);

			CurrentCharacter = mListCharacter[currentCharacterIndex];

			// A distance of zero skips the snap loop entirely.
			float snapDistance = CenterPoint.x - mCurrentCharacter.transform.position.x;
			StartCoroutine(SnapAndRotate(snapDistance));

			// Nhân vật hiện tại quay và scale tối đa
			MoveAndScale(mCurrentCharacter.transform, Vector3.zero);

			// Các nhân vật quay chỉ khi nó gần giữa màn hình
			StartRotateCurrentCharacter();
		}
		#endregion

		void Update ()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mStartPos = Input.mousePosition;
				mStartTime = Time.time;
				mHasMoved = false;
			}
			else if (Input.GetMouseButton(0))
			{
				mEndPos = Input.mousePosition;
				mEndTime = Time.time;

				// Deltas are measured from the last processed point, because mStartPos is reset
				// after each move. Speed is therefore per segment, not for the whole swipe.
				float horizontalMagnitude = Mathf.Abs(mStartPos.x - mEndPos.x);
				float verticalMagnitude = Mathf.Abs(mStartPos.y - mEndPos.y);

				// Chỉ thực hiện di chuyển character khi delta X lớn hơn 1 ngưỡng
				if (horizontalMagnitude >= SwipeThresholdX && verticalMagnitude <= SwipeThresholdY)
				{
					mHasMoved = true;

					// Kiểm tra xem là current character hiện tại có đang xoay ko, nếu xoay thì bỏ xoay đi
					if (mIsCurrentCharacterRotating)
					{
						StopRotateCurrentCharacter(true);
					}

					// Tính vận tốc của lần di chuyển hiện tại
					float currentTouchSpeed = horizontalMagnitude / (mEndTime - mStartTime);
					
					// The characters follow the finger: a drag to the right moves them right.
					Vector3 targetDir = (mStartPos.x - mEndPos.x < 0) ? Vector3.right : Vector3.left;
					
					// Tốc độ di chuyển theo hướng hiện tại
					Vector3 moveVector = targetDir * (currentTouchSpeed / 10) * ScrollSpeedFactor * Time.deltaTime;
					// Move
					for (int i = 0; i < mListCharacter.Count; i++)
					{
						MoveAndScale(mListCharacter[i].transform, moveVector);
					}

					mStartPos = mEndPos;
					mStartTime = mEndTime;
				}
			}

			// ACTION CHÍNH
			// Nhả tay ra khỏi màn hình, set current character, sau đó snap đến character đang nằm ở giữa màn hình
			if (Input.GetMouseButtonUp(0) && mHasMoved)
			{
				// Must be set before CurrentCharacter, so that the setter can unselect the old
				// character.
				mLastCurrentCharacter = mCurrentCharacter;
				CurrentCharacter = FindCharacterNearestToCenter();

				// Kết thúc di chuyển hiện tại, anim snap vào giữa
				float snapDistance = CenterPoint.x - mCurrentCharacter.transform.position.x;
				StartCoroutine(SnapAndRotate(snapDistance));
			}
		}

		/// <summary>
		/// Tìm character nằm gần giữa nhất trong list
		/// </summary>
		/// <returns></returns>
		CharacterOnScroll FindCharacterNearestToCenter()
		{
			// -1 marks that nothing has been taken yet. On a tie the earlier index wins, and an
			// empty list returns null.
			float minMag = -1;
			CharacterOnScroll tempChar = null;
			for (int i = 0; i < mListCharacter.Count; i++)
			{
				float delta = Mathf.Abs(mListCharacter[i].transform.position.x - CenterPoint.x);
				// Nhân vật đầu tiên
				if (delta < minMag || minMag < 0)
				{
					minMag = delta;
					tempChar = mListCharacter[i];
				}
			}
			return tempChar;
		}
		
		/// <summary>
		/// Di chuyển và scale
		/// </summary>
		/// <param name="tf"></param>
		/// <param name="moveVector"></param>
		void MoveAndScale(Transform tf, Vector3 moveVector)
		{
			tf.position += moveVector;
			// Scale và z nhấp nhô
			float magnitude = Mathf.Abs(tf.position.x - CenterPoint.x);
			// All characters move by the same vector and stay CharacterSpace apart, so at most one
			// is inside this band.
			if (magnitude < CharacterSpace / 2)
			{
				// The value is 1 at the centre and 0 at half spacing. With the defaults and a
				// distance of 0.75, lerp = 0.5, giving scale 1.25 and z + 1.
				float lerp = 1f - (magnitude / (CharacterSpace / 2));
				float scaleRate = Mathf.Lerp(MinScale, MaxScale, lerp);
				tf.localScale = scaleRate * OriginalScale;

				float moveAmount = Mathf.Lerp(0, MoveForwardAmount, lerp);
				Vector3 pos = tf.position;
				// z is set from CenterPoint every time, so the offset does not build up.
				pos.z = CenterPoint.z + moveAmount;
				tf.position = pos;
			}
			else
			{
				tf.localScale = MinScale * OriginalScale;
				Vector3 pos = tf.position;
				pos.z = CenterPoint.z;
				tf.position = pos;
			}
		}
		
		/// <summary>
		/// Tiến hành di chuyển đến vị trí giữa và xoay theo hướng mặc định
		/// </summary>
		/// <param name="snapDistance"></param>
		/// <returns></returns>
		IEnumerator SnapAndRotate(float snapDistance)
		{
			float snapDistanceAbs = Mathf.Abs(snapDistance);
			// Constant speed, so any snap takes about SnapTime. For example, -2 units over 0.3 s
			// moves at 6.67 units/s to the left.
			float snapSpeed = snapDistanceAbs / SnapTime;
			float sign = snapDistance / snapDistanceAbs;

			float movedDistance = 0;
			while (Mathf.Abs(movedDistance) < snapDistanceAbs)
			{
				float distanceThisFrame = sign * snapSpeed * Time.deltaTime;
				float remainedDistance = Mathf.Abs(snapDistanceAbs - Mathf.Abs(movedDistance));
				// The clamp keeps the last frame from overshooting the centre.
				distanceThisFrame = Mathf.Clamp(distanceThisFrame, -remainedDistance, remainedDistance);
				Vector3 moveVector = new Vector3(distanceThisFrame, 0, 0);
				for (int i = 0; i < mListCharacter.Count; i++)
				{
					MoveAndScale(mListCharacter[i].transform, moveVector);
				}
				movedDistance += distanceThisFrame;

				yield return null;
			}

			// Di chuyển đến điểm giữa xong -> xoay nếu có yêu cầu
			if (mCurrentCharacter != mLastCurrentCharacter || !mIsCurrentCharacterRotating)
			{
				StopRotateCurrentCharacter();
				StartRotateCurrentCharacter();
			}
		}

		/// <summary>
		/// Bắt đầu xoay nhân vật hiện tại
		/// </summary>
		void StartRotateCurrentCharacter()
		{
			// Stopping first keeps a single rotate coroutine running.
			StopRotateCurrentCharacter();
			mRotateCoroutine = CRRotateCharacter(mCurrentCharacter.transform);
			StartCoroutine(mRotateCoroutine);
			mIsCurrentCharacterRotating = true;
		}
		/// <summary>
		/// Dừng việc xoay nhân vật hiện tại
		/// </summary>
		void StopRotateCurrentCharacter(bool resetRotation = false)
		{
			if (mRotateCoroutine != null)
			{
				StopCoroutine(mRotateCoroutine);
			}
			mIsCurrentCharacterRotating = false;
			if (resetRotation)
				StartCoroutine(CRResetCharacterRotation(mCurrentCharacter.transform));
		}
		/// <summary>
		/// Xoay nhân vật
		/// </summary>
		/// <param name="charTf"></param>
		/// <returns></returns>
		IEnumerator CRRotateCharacter(Transform charTf)
		{
			// This loop never ends by itself and only stops through StopCoroutine.
			while (true)
			{
				charTf.Rotate(new Vector3(0, RotateSpeed * Time.deltaTime, 0));
				yield return null;
			}
		}
		
		/// <summary>
		/// Reset góc xoay ban đầu của nhân vật trong tgian ngắn
		/// </summary>
		/// <param name="charTf"></param>
		/// <returns></returns>
		IEnumerator CRResetCharacterRotation(Transform charTf)
		{
			// Góc xoay hiện tại
			Vector3 startRotation = charTf.rotation.eulerAngles;
			// Góc xoay cần đạt đc
			Vector3 endRotation = OriginalRotation;
			float timePast = 0;
			float rotateAngle = Mathf.Abs(endRotation.y - startRotation.y);
			// Only the y difference sets the duration. For example, 90° at 180°/s takes 0.5 s, and
			// a difference of 0 skips the loop.
			float rotateTime = rotateAngle / ResetRotateSpeed;
			while (timePast < rotateTime)
			{
				timePast += Time.deltaTime;
				// Vector3.Lerp clamps t to 1, so the last frame lands exactly on the original
				// rotation.
				Vector3 rotation = Vector3.Lerp(startRotation, endRotation, (timePast/ rotateTime));
				// Rotate
				charTf.rotation = Quaternion.Euler(rotation);

				yield return null;
			}
		}
		
		void OnDisable()
		{
			// This goes through the setter, which raises OnUnselect on the current character before
			// it is cleared.
			mLastCurrentCharacter = mCurrentCharacter;
			CurrentCharacter = null;
			mLastCurrentCharacter = null;
		}
	}
}
