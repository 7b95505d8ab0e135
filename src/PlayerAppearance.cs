/*
 * Plays a spawn-in when the scene starts: it spawns the appearance prefab at the player, shifts
 * the player by the offset, hides its model, freezes it and locks input. After AppearanceDelay the
 * model shows again and the player unfreezes, and after a further UnlockInputDelay input unlocks;
 * with the defaults, input stays locked for 4 seconds. If no player is found, nothing happens.
 */
using System.Collections;
using GameEngine.GameInput;
using UnityEngine;

public class PlayerAppearance : MonoBehaviour
{
    public GameObject AppearancePrefab;

    public float AppearanceDelay = 2f;
    public float UnlockInputDelay = 2f;

    public Vector2 AppearanceOffset = Vector2.up;

    private void Start()
    {
        StartCoroutine(AppearanceRoutine());
    }

    private IEnumerator AppearanceRoutine()
    {
        var player = GameController.Instance.GetPlayer();
        if (player == null)
        {
            yield break;
        }

        // The prefab is placed at the position before the offset is applied.
        Instantiate(AppearancePrefab, player.transform.position, Quaternion.identity);
        player.transform.position += (Vector3) AppearanceOffset;
        player.CharacterModel.gameObject.SetActive(false);
        player.Freeze();
        PlayerInput.Instance.LockInput();

        yield return new WaitForSeconds(AppearanceDelay);

        player.CharacterModel.gameObject.SetActive(true);
        player.UnFreeze();

        yield return new WaitForSeconds(UnlockInputDelay);

        PlayerInput.Instance.UnlockInput();
    }
}
