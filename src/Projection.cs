/*
 * Predicts the die's path by stepping a throwaway copy of it in a separate physics scene.
 * CreatePhysicsScene clones each child of the object named Obstacles once into that scene, with
 * rendering turned off. Update keeps the non-static clones matched to their originals.
 * SimulateTrajectory adds one line point per simulated step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Projection : MonoBehaviour
{
    [SerializeField]
    private LineRenderer lineRenderer;

    /// <summary>
    /// The number of simulated steps, and so of line points. Each step advances
    /// Time.fixedDeltaTime.
    /// </summary>
    [SerializeField]
    private int maxPhysicsFrameIterations = 1;

    [SerializeField]
    private Transform obstaclesParent;

    private Scene simulationScene;
    private PhysicsScene physicsScene;

    private readonly Dictionary<Transform, Transform> spawnedObjects = new ();

    private void Start()
    {
        CreatePhysicsScene();
    }

    private void CreatePhysicsScene()
    {
        // Local 3D physics mode gives the scene its own PhysicsScene, which advances only through
        // explicit Simulate calls.
        simulationScene = SceneManager.CreateScene("Simulation", new CreateSceneParameters(LocalPhysicsMode.Physics3D));
        physicsScene = simulationScene.GetPhysicsScene();

        obstaclesParent = GameObject.Find("Obstacles").transform;
        
        foreach (Transform obj in obstaclesParent)
        {
            Debug.Log(obj.name);
            var ghostObj = Instantiate(obj.gameObject, obj.position, obj.rotation);
            ghostObj.GetComponent<Renderer>().enabled = false;
            SceneManager.MoveGameObjectToScene(ghostObj, simulationScene);

            // Static clones never move, so only the non-static ones are stored for syncing.
            if (ghostObj.isStatic)
                continue;
            spawnedObjects.Add(obj, ghostObj.transform);
        }
    }

    private void Update()
    {
        foreach (var spawnedObject in spawnedObjects)
        {
            spawnedObject.Value.SetPositionAndRotation(spawnedObject.Key.position, spawnedObject.Key.rotation);
        }
    }

    public void SimulateTrajectory(GameObject dicePrefab, Vector3 currentPosition, Vector3 velocity)
    {
        // The whole die object is cloned into the simulation scene and destroyed once the steps
        // are recorded.
        var ghostObj = Instantiate(dicePrefab, currentPosition, Quaternion.identity);
        SceneManager.MoveGameObjectToScene(ghostObj, simulationScene);

        ghostObj.GetComponent<Rigidbody>().velocity = velocity;

        lineRenderer.positionCount = maxPhysicsFrameIterations;

        for (int i = 0; i < maxPhysicsFrameIterations; ++i)
        {
            physicsScene.Simulate(Time.fixedDeltaTime);
            lineRenderer.SetPosition(i, ghostObj.transform.position);
        }

        Destroy(ghostObj);
    }
}
