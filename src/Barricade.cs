/*
 * Turns on NavMeshObstacle carving two seconds after Awake, but only when the object has an
 * obstacle component.
 */
using UnityEngine;

public class Barricade : MonoBehaviour {
	
	private UnityEngine.NavMeshObstacle m_Obstacle;
	
	void Awake () {
		m_Obstacle = GetComponent<UnityEngine.NavMeshObstacle>();
		
		if(null != m_Obstacle)
		{
		    Invoke("Carve", 2f);
		}
	}

    void Carve()
    {
        m_Obstacle.carving = true;
    }
}
