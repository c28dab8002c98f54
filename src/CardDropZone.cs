/*
 * Contract for targets that can accept, preview and receive a dragged card.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public interface CardDropZone
{
    bool CanDrop(DraggableCard card);
    void BeginDropPreview(DraggableCard card);
    void EndDropPreview(DraggableCard card);
    void Drop(DraggableCard card);
}
