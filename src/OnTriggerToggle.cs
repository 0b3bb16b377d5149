/*
 * When a collider tagged tagToTest enters the trigger, this component invokes toggleAction and
 * flips the shared active flag. Every listed object and renderer is then set to the new state.
 * Each toggleOnce object flips its own active state, and that list is emptied, so it acts only on
 * the first trigger. Destroyed entries are dropped from the lists as they are met.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnTriggerToggle : MonoBehaviour {
	
    public List<GameObject> toggleOnce;
    public List<GameObject> gameObjects;
    public List<Renderer> renderers;
    public string tagToTest;
    public UnityEngine.Events.UnityEvent toggleAction;
    void Start() {
		
		// Null lists become empty so the toggle loops can run.
		if(gameObjects == null)
		{
			gameObjects = new List<GameObject>();
		} 
		if(toggleOnce == null)
		{
			toggleOnce = new List<GameObject>();
		} 
		if(renderers ==null)
		{
			renderers = new List<Renderer>();
		} 
    }

    /// <summary>
    /// Starts true, so the first trigger sets everything inactive.
    /// </summary>
    private bool active = true;
    private void ToggleGameObjects(bool active)
    {
		// Iterating backward lets RemoveAt drop destroyed entries without skipping the next one.
		for (var i = gameObjects.Count - 1; i >=0; i--)
		{
			if(gameObjects[i] == null)
			{
				gameObjects.RemoveAt(i);
				continue;
			}
            gameObjects[i].SetActive(active);
		}
    }

    private void ToggleRenderers(bool active)
    {
        for (var i = renderers.Count - 1; i >= 0; i--)
        {
			if(renderers[i] == null)
			{
				renderers.RemoveAt(i);
				continue;
			}
            renderers[i].enabled = active;
        }
    }

    private void Toggle()
    {
        toggleAction.Invoke();
        active = !active;
        ToggleGameObjects(active);
        ToggleRenderers(active);
        ToggleOnce();
    }

    private void ToggleOnce()
    {
        if (toggleOnce.Count == 0)
        {
            return;
        }

        for (var i = toggleOnce.Count - 1; i >= 0; i--)
        {
			if(toggleOnce[i] == null)
			{
				toggleOnce.RemoveAt(i);
				continue;
			}
            // Each object flips relative to its own state, not to the shared active flag.
            toggleOnce[i].SetActive(!toggleOnce[i].activeSelf);
        }

        // Emptied so that later triggers do nothing here.
        toggleOnce.Clear();
    }

	
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagToTest))
        {
            Toggle();
        }
    }

}
