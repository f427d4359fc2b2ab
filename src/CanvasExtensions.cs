/*
 * Adds Canvas.WorldToCanvas, which projects a world point through a camera (Camera.main by
 * default) to a position measured from the canvas centre.
 */
using UnityEngine;

public static class CanvasExtensions
{
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 world_position, Camera camera = null)
    {
        if (camera == null)
            camera = Camera.main;

        Vector3 viewport_position = camera.WorldToViewportPoint(world_position);
        RectTransform canvas_rect = canvas.GetComponent<RectTransform>();

        // The 0..1 viewport value is scaled by the canvas size and shifted by half of it. For
        // example, x 0.75 on an 800-wide canvas gives 600 - 400 = 200.
        return new Vector2((viewport_position.x * canvas_rect.sizeDelta.x) - (canvas_rect.sizeDelta.x * 0.5f),
            (viewport_position.y * canvas_rect.sizeDelta.y) - (canvas_rect.sizeDelta.y * 0.5f));
    }
}
