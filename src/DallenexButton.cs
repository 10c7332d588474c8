/*
 * Darkens every child GeekSprite while the InputElement on the same object is pressed, and gives
 * each sprite back its own colors on release or when the pointer moves out. Start takes a snapshot
 * of the original color arrays, so it has to run before the first press.
 */
using UnityEngine;

[RequireComponent(typeof (InputElement))]
public class DallenexButton : MonoBehaviour
{
    /// <summary>
    /// Filled by the sprites property on first use and never refreshed after that.
    /// </summary>
    private GeekSprite[] cache;

    private GeekSprite[] sprites
    {
        get { return cache == null ? (cache = GetComponentsInChildren<GeekSprite>()) : cache; }
    }

    private InputElement inputElement
    {
        get { return GetComponent<InputElement>(); }
    }

    private Color[][] defaultColors;
    private Color[] activeColors;

    private void Start()
    {
        // Holds one color array per sprite, in the same order as sprites, so that IndexOf in the
        // handler finds each sprite's original colors.
        defaultColors = System.Array.ConvertAll(sprites, sprite => sprite.config.colors);
        // Every sprite shares this pressed tint, built from the first sprite's four corner colors
        // at half value, so Start needs at least one child sprite with four colors.
        activeColors = new[]
                       {
                           defaultColors[0][0]*0.5f, defaultColors[0][1]*0.5f, defaultColors[0][2]*0.5f, defaultColors[0][3]*0.5f
                       };
    }

    private void OnEnable()
    {
        inputElement.inputAction += HandleInputAction;
    }

    private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.DOWN)
        {
            foreach (GeekSprite sprite in sprites)
            {
                sprite.config.colors = activeColors;
                sprite.UpdateColors();

                GeekSprite9Slice s = GetComponent<GeekSprite9Slice>();
                if (s != null)
                {
                    s.Rescale();
                }
            }
        }
        else if (action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT)
        {
            foreach (GeekSprite sprite in sprites)
            {
                sprite.config.colors = defaultColors[System.Array.IndexOf(sprites, sprite)];
                sprite.UpdateColors();

                GeekSprite9Slice s = GetComponent<GeekSprite9Slice>();
                if (s != null)
                {
                    s.Rescale();
                }
            }
        }
    }

    private void OnDisable()
    {
        inputElement.inputAction -= HandleInputAction;
    }
}
