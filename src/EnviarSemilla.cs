/*
 * Repeatedly sends this player's seed once empezarOk is set: each frame EnviarPacket sends "A"
 * followed by GameManager's seed, at most once per tiempoEntrePaquetes seconds. All fields are
 * static and reset in Start.
 */
using UnityEngine;

public class EnviarSemilla : MonoBehaviour {

	public static bool empezarOk;

	public static float tiempoEntrePaquetes;
	public static float tiempoEnviandoPackets;
	public static float tPrediccionPing = 0.1f;
	public static float ultimoTiempoEnviado;
	public static float diferenciaMinimaTiempos;


	void Start () {
		tiempoEntrePaquetes = 0.05f;
		tPrediccionPing = 0.05f;
		tiempoEnviandoPackets = 2f;
		empezarOk = false;
		ultimoTiempoEnviado = 0;
		diferenciaMinimaTiempos = 0;
	}

	
	void Update () {
		if (empezarOk == true) {
			
			float tActual = Time.realtimeSinceStartup;


			EnviarPacket(tActual);
		}

	}


	public static void EnviarPacket(float tActual)
	{
		float dtActual = tActual - DatosAccionesMultijugador.t0Room;

		// With the 0.05 s interval from Start, at most about 20 packets per second go out whatever
		// the frame rate.
		if (tActual-ultimoTiempoEnviado > tiempoEntrePaquetes) {
			ultimoTiempoEnviado = tActual;
			GameManager.Instance.EnviarPaquete ("A"+GameObject.Find("Datos").GetComponent<GameManager>().semilla, false);
		}


	}




}
