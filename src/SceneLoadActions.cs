/*
 * While enabled, moves the assigned player transform to targetPosition after every scene load.
 * Other code can change that position beforehand through updateTargetPosition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadActions : MonoBehaviour
{
		[SerializeField] Transform player;
		[SerializeField] Vector3 targetPosition;

		private void OnEnable()
		{
				SceneManager.sceneLoaded += SceneLoaded;
		}

		private void OnDisable()
		{
				SceneManager.sceneLoaded -= SceneLoaded;
		}

		private void SceneLoaded(Scene scene, LoadSceneMode mode)
		{
				player.position = targetPosition;
		}

		public void updateTargetPosition(Vector3 pos) {
			targetPosition = pos;
		}
}
