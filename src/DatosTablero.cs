/*
 * Holds the 8x8 match-three board as integer colors, 0 to 4 for a gem and -1 for an empty cell,
 * and keeps the scene's gem objects, named by first index digit then second index digit, in step
 * with it. Start fills the board from the seed; RealizarUniones finds runs of three or more,
 * queues stat modifiers in the vModificadorStat arrays, then animates and empties the matched
 * cells; every Update then drops gems into the gaps and refills the top through ComprobarCaerGema.
 * Once no object tagged Movimiento has existed for a second and no match is pending, Update
 * applies one side's stats. ComprobarUnionesPosibles, ContarUnionesPosibles and
 * ComprobarReinicioTablero ask SeleccionarGema which neighbour swaps would match, and the board is
 * rebuilt when none would.
 */
using UnityEngine;

public class DatosTablero : MonoBehaviour
{

	[HideInInspector]
	public int semilla = 556;
	[HideInInspector]
	public int numMaxGemasLinea = 8;
	/// <summary>
	/// Indexed [first, second]; ComprobarCaerGema treats the second index as height with 0 at the
	/// bottom, and the object for cell (i, j) is named i then j as digits, which stays unique only
	/// while numMaxGemasLinea is at most 10.
	/// </summary>
	public int[,] gemasTablero;
	/// <summary>
	/// Parallel with vModificadorStatCant: slot k pairs a gem color id with a stat amount, filled
	/// from index 0 onward, with -1 marking the first free slot so ObtenerIndiceModificadores can
	/// find the end.
	/// </summary>
	public int[] vModificadorStatId;
	public int[] vModificadorStatCant;
	public bool repiteTurnoOk = false;
	/// <summary>
	/// Static, so shared by every board instance; Update clears it each frame, so code that wants
	/// to hold off stat application must set it again every frame.
	/// </summary>
	public static bool gemaMoviendoseOk = false;
	/// <summary>
	/// Set by the last RealizarUniones call; while true, Update applies no stats.
	/// </summary>
	private bool hayResultadoOk = false;
	public bool tiempoEspera_Ok = false;
	/// <summary>
	/// Real time of the last frame in which an object tagged Movimiento existed; Update measures
	/// the one-second settle from it.
	/// </summary>
	private float tiempoSinMov;
	public AudioClip sonido;
	public AudioClip sonido19;
	public AudioClip sonido16;
	public AudioClip sonido17;
	public AudioClip sonido3;

	void Start()
	{
		tiempoSinMov = Time.realtimeSinceStartup;

		// Every slot starts at -1 so the count of queued modifiers begins at zero.
		vModificadorStatId = new int[100];
		vModificadorStatCant = new int[100];

		for (int i = 0; i < 100; i++)
		{

			vModificadorStatId [i] = -1;
			vModificadorStatCant [i] = -1;
		}
		// All cells start empty so RellenarGemasTablero, which fills only -1 cells, fills every
		// one.
		gemasTablero = new int[numMaxGemasLinea, numMaxGemasLinea];

		for (int i = 0; i < numMaxGemasLinea; i++)
		{	
			for (int j = 0; j < numMaxGemasLinea; j++)
			{
				gemasTablero [i, j] = -1;
			}
		}

		// The board seed is the one GameManager holds: random against the computer, and the sum of
		// both players' seeds online.
		semilla = GameManager.Instance.semilla;
		RellenarGemasTablero ();

	}





	void Update()
	{

		// Any Movimiento-tagged object restarts the clock; only after one full real second without
		// one, unaffected by Time.timeScale, does tiempoEspera_Ok turn true.
		if (GameObject.FindWithTag ("Movimiento") == null) {
			if ((Time.realtimeSinceStartup - tiempoSinMov) > 1) {
				tiempoEspera_Ok = true;
			}
		} else {
			tiempoSinMov = Time.realtimeSinceStartup;
			tiempoEspera_Ok = false;
		}

		// Stats apply only on a settled board: no pending match, no gem flagged as moving and the
		// wait done. On this player's turn the enemy's stats are applied, otherwise this player's
		// own.
		if (hayResultadoOk == false && gemaMoviendoseOk == false && tiempoEspera_Ok) {

			if (GameManager.Instance.esMiTurnoOk) {
				GameManager.Instance.statsEnemigo.AplicarStats ();
			} else {
				GameManager.Instance.statsPropios.AplicarStats ();
			}
		}



		gemaMoviendoseOk = false;

		if (semilla == 556) {
			ResultadosGemasTablero res1 = ComprobarUnionesTablero (gemasTablero);
			Destroy (res1);
			semilla = 1002;
		} 


		// Runs every frame, so cells emptied by RealizarUniones start filling on the next frame.
		ComprobarCaerGema ();

	}


	private void RellenarGemasTablero()
	{

		// Seeding the global generator makes the same seed yield the same starting board; Range(0,
		// 5) excludes 5, giving colors 0 to 4.
		UnityEngine.Random.seed = semilla;

		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {



				if (gemasTablero [i, j] == -1) {
					gemasTablero [i, j] = UnityEngine.Random.Range (0, 5);

				}
			}
		}
	}


	/// <summary>
	/// Scans every line along the second index, then every line along the first, for runs of three
	/// or more equal colors, collecting them in a new ResultadosGemasTablero component added to
	/// this object, which the caller must Destroy. The three counters are shared by ref with
	/// RellenarResultado across both passes, so each list fills from its start.
	/// </summary>
	public ResultadosGemasTablero ComprobarUnionesTablero(int[,] gemasTab)
	{

		int valorGema = -1;
		int cantCoincidencias = 1;
		int cantUniones3 = 0, cantUniones4 = 0, cantUniones5 = 0;
		ResultadosGemasTablero resultado = gameObject.AddComponent<ResultadosGemasTablero>();


		resultado.Constructor();

		for (int i = 0; i < numMaxGemasLinea; i++)
		{
			for (int j = 0; j < numMaxGemasLinea; j++)
			{



				// valorGema -1 means no run in progress, so empty cells never form runs.
				if ((gemasTab [i, j] == valorGema) && (valorGema != -1))
				{
					cantCoincidencias++;

					if (cantCoincidencias > 2) {
						
						// Called once per gem beyond the second, with (i, j) the run's current
						// last cell; a run of four calls it at lengths 3 and 4, which
						// RellenarResultado merges into one entry.
						resultado = RellenarResultado (cantCoincidencias, ref cantUniones3, ref cantUniones4, ref cantUniones5, resultado, valorGema, i, j, false);

					}


				} else {
					cantCoincidencias = 1;
					valorGema = gemasTab [i, j];
				}

			}

			// Resetting at each line end keeps a run from carrying over into the next line; the
			// next cell then restarts the count at 1.
			valorGema = -1;
		}



		//Vertical
		valorGema = -1;
		cantCoincidencias = 1;

		for (int i = 0; i < numMaxGemasLinea; i++)
		{
			for (int j = 0; j < numMaxGemasLinea; j++)
			{




				// Indices are swapped here: i stays fixed as the second index while j walks the
				// first, so this pass finds runs along the first index.
				if ((gemasTab [j, i] == valorGema) && (valorGema != -1))
				{
					cantCoincidencias++;
					if (cantCoincidencias > 2) {
						
						resultado = RellenarResultado (cantCoincidencias, ref cantUniones3, ref cantUniones4, ref cantUniones5, resultado, valorGema, j, i, true);

					}
				}
					else {
					cantCoincidencias = 1;
					valorGema = gemasTab [j, i];
				}

			}
			valorGema = -1;
		}

		return resultado;
	}


	/// <summary>
	/// At length 3 appends the color to uniones3; at 4 takes that entry back, writing -1 over it,
	/// and appends to uniones4; at 5 moves it on to uniones5. Example: four gems of color 0 give
	/// uniones3[0] = 0, then uniones3[0] = -1 and uniones4[0] = 0. Longer runs only mark cells. The
	/// entry taken back is always the last one added, so each list stays filled from index 0 with
	/// -1 after its end.
	/// </summary>
	ResultadosGemasTablero RellenarResultado(int cantCoincidencias, ref int cantUniones3, ref int cantUniones4, 
		ref int cantUniones5,ResultadosGemasTablero resultado, int valorActual, int fila, int columna, bool columna_ok)
	{
		if (cantCoincidencias == 3) {
			resultado.uniones3 [cantUniones3] = valorActual;
			cantUniones3++;
		} else if (cantCoincidencias == 4) {
			cantUniones3--;
			resultado.uniones3 [cantUniones3] = -1;
			resultado.uniones4 [cantUniones4] = valorActual;
			cantUniones4++;
		} else if (cantCoincidencias == 5) {
			cantUniones4--;
			resultado.uniones4 [cantUniones4] = -1;
			resultado.uniones5 [cantUniones5] = valorActual;
			cantUniones5++;
		}

		// Marks the run back from the current cell, along the first index when columna_ok is true,
		// else the second; e.g. a length-3 run ending at (2, 5) with columna_ok false marks (2,
		// 5), (2, 4) and (2, 3).
		for (int k = 0; k < cantCoincidencias; k++) {

			if (columna_ok == true) {
				resultado.gemasTablero [fila-k, columna] = valorActual;
			}
			else
			{
				resultado.gemasTablero [fila, columna-k] = valorActual;
			}


		}

		resultado.resultado_ok = true;
		return resultado;
	}

	/// <summary>
	/// Counts leading slots with an id of 0 or more and stops at the first -1 by jumping i to the
	/// end; the result is the next free slot.
	/// </summary>
	public int ObtenerIndiceModificadores()
	{
		int numIndicesUsados = 0;

		for (int i = 0; i < vModificadorStatId.Length; i++) {

			if (vModificadorStatId [i] > -1) {
				numIndicesUsados++;

			} else {
				i = vModificadorStatId.Length;
			}

		}

		return numIndicesUsados;
	}

	public void ResetearModificadores()
	{
		for (int i = 0; i < vModificadorStatCant.Length; i++) {
			vModificadorStatCant [i] = -1;
			vModificadorStatId [i] = -1;
		}
	}

	/// <summary>
	/// Queues one stat modifier and plays one sound per match, sets repiteTurnoOk for any match of
	/// four or five, then animates and empties every matched cell. This method never sets
	/// repiteTurnoOk back to false.
	/// </summary>
	public void RealizarUniones()
	{

		ResultadosGemasTablero resultado;


		resultado = ComprobarUnionesTablero (gemasTablero);

		// Lets Update hold off stat application when this call found matches.
		hayResultadoOk = resultado.resultado_ok;

		// New modifiers are appended after those already queued.
		int indice = ObtenerIndiceModificadores ();

		// Three in a row: 50 for colors 0 and 1, 20 for colors 2 to 4; a -1 entry marks the list
		// end and exits the loop by jumping i.
		for (int i = 0; i < resultado.uniones3.Length; i++) {
			switch (resultado.uniones3 [i]) {
			case -1:
				i = resultado.uniones3.Length;
				break;
			case 0:
				//Rojo
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido16;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones3 [i];
				vModificadorStatCant [indice] = 50;
				indice++;

				break;
			case 1:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido16;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones3 [i];
				vModificadorStatCant [indice] = 50;
				indice++;
				//Verde
				break;
			case 2:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido16;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones3 [i];
				vModificadorStatCant [indice] = 20;
				indice++;
				//Azul
				break;
			case 3:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido16;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones3 [i];
				vModificadorStatCant [indice] = 20;
				indice++;
				//Amarilla
				break;
			case 4:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido16;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones3 [i];
				vModificadorStatCant [indice] = 20;
				indice++;
				//Purpura
				break;
			}
		}


		//-------------------


		for (int i = 0; i < resultado.uniones4.Length; i++) {
			// Four in a row: 75 for colors 0 and 1, 30 for the rest, and the turn repeats.
			switch (resultado.uniones4 [i]) {
			case -1:
				i = resultado.uniones4.Length;
				break;
			case 0:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido17;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones4 [i];
				vModificadorStatCant [indice] = 75;
				indice++;
				repiteTurnoOk = true;
				//Rojo
				break;
			case 1:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido17;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones4 [i];
				vModificadorStatCant [indice] = 75;
				indice++;
				repiteTurnoOk = true;
				//Verde
				break;
			case 2:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido17;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones4 [i];
				vModificadorStatCant [indice] = 30;
				indice++;
				repiteTurnoOk = true;
				//Azul
				break;
			case 3:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido17;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones4 [i];
				vModificadorStatCant [indice] = 30;
				indice++;
				repiteTurnoOk = true;
				//Amarilla
				break;
			case 4:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido17;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones4 [i];
				vModificadorStatCant [indice] = 30;
				indice++;
				repiteTurnoOk = true;
				//Purpura
				break;
			}
		}

		//-------------------

		for (int i = 0; i < resultado.uniones5.Length; i++) {
			// Five in a row: 100 for colors 0 and 1, 40 for the rest, also repeating the turn.
			switch (resultado.uniones5 [i]) {
			case -1:
				i = resultado.uniones5.Length;
				break;
			case 0:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido3;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones5 [i];
				vModificadorStatCant [indice] = 100;
				indice++;
				repiteTurnoOk = true;

				//Rojo
				break;
			case 1:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido3;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones5 [i];
				vModificadorStatCant [indice] = 100;
				indice++;
				repiteTurnoOk = true;

				//Verde
				break;
			case 2:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido3;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones5 [i];
				vModificadorStatCant [indice] = 40;
				indice++;
				repiteTurnoOk = true;
				//Azul
				break;
			case 3:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido3;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones5 [i];
				vModificadorStatCant [indice] = 40;
				indice++;
				repiteTurnoOk = true;
				//Amarilla
				break;
			case 4:
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Sonido = sonido3;
				GameObject.Find ("Sonidos").GetComponent<ReproducirSonido> ().Reproducir ();
				vModificadorStatId [indice] = resultado.uniones5 [i];
				vModificadorStatCant [indice] = 40;
				indice++;
				repiteTurnoOk = true;
				//Purpura
				break;
			}
		}



		// Matched cells come from the result's own grid; the color in gemasTablero picks the
		// prefab for the shrunken piece, so it is read before the cell is set to -1.
		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {
				if (resultado.gemasTablero [i, j] > -1) {
					//Eliminar las gemas nulas
					GameObject g1 = GameObject.Find (i.ToString () + j.ToString ());
					//Generar un trozo de gema de destruccion mientras destruye el original
					g1.AddComponent<AnimacionDestruccion> ();
					//Cambiar su imagen por la lista de prefabs de gemas
					g1.GetComponent<AnimacionDestruccion>().trozo = Instantiate (GetComponent<MostrarTablero>().Gemas[gemasTablero[i,j]]);
					//Reducir su tamaño para que no sea del mismo tamaño que la original
					g1.GetComponent<AnimacionDestruccion>().trozo.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
					//Removerla del tablero
					gemasTablero[i,j] = -1;

				}
			}
		}


		// Removes the component added by ComprobarUnionesTablero so they do not pile up on this
		// object.
		Destroy (resultado);

	}


	/// <summary>
	/// Shifts gems down the second index into empty cells and spawns new ones at the top. In one
	/// pass a single empty cell climbs to the top of its line, since the cell just vacated is
	/// visited next, and each gem above drops one cell. Objects are renamed to their new cell so
	/// lookups by name keep matching the board.
	/// </summary>
	public void ComprobarCaerGema()
	{
		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {


				//Recorro el tablero de arriba a abajop
				if (gemasTablero [i, j] == -1) {
					//Si el tablero es -1 (Eliminado)
					if (j + 1 < numMaxGemasLinea) {
						//Si hay hueco debajo para moverse
						gemasTablero [i, j] = gemasTablero [i, j + 1];
						//Reemplazo el valor de esta posicion por el de debajo
						gemasTablero [i, j + 1] = -1;
						//Coloco la posicion de abajo en vacio
						GameObject g1 = GameObject.Find (i.ToString() + (j + 1).ToString());

						// The board value shifts even when no object has the old name; only the
						// visual drop is skipped.
						if (g1 != null) {
							//Si el objeto de debajo existe

							g1.name = i.ToString () + j.ToString ();
							//Cambio su nombre por el correspondiente al del tablero
							GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = GameObject.Find("Tablero").GetComponent<DatosTablero>().sonido19;
							GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();
						
							GemaCayendo gc = g1.AddComponent<GemaCayendo>();
							//Añado el script de la gema para que caiga
							gc.posicion = new Vector3 (g1.transform.position.x, j, g1.transform.position.z);
							//Le proporciono la posicion final
						}

					} else {

						// Reached only at the top cell, where j is numMaxGemasLinea - 1; the new
						// gem is spawned one unit above, at height j + 1, and falls into place.
						gemasTablero [i, j] = UnityEngine.Random.Range (0, 5);
						//Coloco una nueva gema como valor de la posicion

						//Cargo un prefab en la posicion dada
						GameObject g = Instantiate (GetComponent<MostrarTablero>().Gemas [gemasTablero [i, j]], new Vector3 (i, j + 1, 0), Quaternion.identity);
						g.transform.SetParent (transform);
						//Establezco el tablero como padre de la gema
						g.name = i.ToString () + j.ToString ();

						GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = GameObject.Find("Tablero").GetComponent<DatosTablero>().sonido19;
						GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

						GemaCayendo gc = g.AddComponent<GemaCayendo>();
						//Añado el script de la gema para que caiga
						gc.posicion = new Vector3 (i, j, 0);
						//Le proporciono la posicion final
					}

				}
			}
		}
	}






	/// <summary>
	/// Tries neighbour swaps in a fixed order, first pairs differing in the second index, then
	/// pairs differing in the first, and returns the numUnion-th one, counting from 0, that
	/// SeleccionarGema reports as making a match. The pair is packed as (x, y) for one cell and (z,
	/// w) for the other; all -1 means fewer than numUnion + 1 such swaps exist. Example: numUnion 0
	/// returns the first matching swap found.
	/// </summary>
	public Quaternion ComprobarUnionesPosibles(int[,] gemasTab, int numUnion)
	{
		int numPosibles = 0;

		//Compruebo gemas tablero 

		//Horizontal

		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {




				if (j < numMaxGemasLinea - 1) {
					if (GetComponent<SeleccionarGema> ().ComprobarSiCreaUniones (i.ToString () + j.ToString (), i.ToString () + (j + 1).ToString ()) == true) {
						if (numPosibles >= numUnion) {
							return new Quaternion(i,j,i,j+1);
						}
						numPosibles++;
					}
				}

			}


		}

		//Vertical

		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {




				if (i < numMaxGemasLinea - 1) {
					if (GetComponent<SeleccionarGema> ().ComprobarSiCreaUniones (i.ToString () + j.ToString (), (i + 1).ToString () + j.ToString ()) == true) {
						if (numPosibles >= numUnion) {
							return new Quaternion(i,j,i+1,j);
						}
						numPosibles++;
					}

				}

			}


		}

		//none

		return new Quaternion(-1,-1,-1,-1);
	}

	/// <summary>
	/// Same swap checks as ComprobarUnionesPosibles but counts every one; the second loop walks the
	/// same pairs with the loop variables named the other way.
	/// </summary>
	public int ContarUnionesPosibles(int[,] gemasTab)
	{
		int numPosibles = 0;

		//Compruebo gemas tablero 

		//Horizontal

		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {




				if (j < numMaxGemasLinea - 1) {
					if (GetComponent<SeleccionarGema> ().ComprobarSiCreaUniones (i.ToString () + j.ToString (), i.ToString () + (j + 1).ToString ()) == true) {
						numPosibles++;
					}
				}

			}


		}

		//Vertical

		for (int i = 0; i < numMaxGemasLinea; i++) {
			for (int j = 0; j < numMaxGemasLinea; j++) {




				if (j < numMaxGemasLinea - 1) {
					if (GetComponent<SeleccionarGema> ().ComprobarSiCreaUniones (j.ToString () + i.ToString (), (j + 1).ToString () + i.ToString ()) == true) {
						numPosibles++;
					}

				}

			}

		}


		return numPosibles;


	}

	public void ComprobarReinicioTablero()
	{
		// When no swap can make a match, each existing gem object gets a destruction piece using
		// its current color, read before the cell is rerolled, and every cell gets a new random
		// color.
		if (ContarUnionesPosibles (gemasTablero) == 0) {
			for (int i = 0; i < numMaxGemasLinea; i++) {
				for (int j = 0; j < numMaxGemasLinea; j++) {
					if (GameObject.Find (i.ToString () + j.ToString ())) {
						GameObject g1 = GameObject.Find (i.ToString () + j.ToString ());
						//Generar un trozo de gema de destruccion mientras destruye el original
						g1.AddComponent<AnimacionDestruccion> ();
						//Cambiar su imagen por la lista de prefabs de gemas
						g1.GetComponent<AnimacionDestruccion>().trozo = Instantiate (GetComponent<MostrarTablero>().Gemas[gemasTablero[i,j]]);
						//Reducir su tamaño para que no sea del mismo tamaño que la original
						g1.GetComponent<AnimacionDestruccion>().trozo.transform.localScale = new Vector3(0.2f,0.2f,0.2f);

					}

					gemasTablero [i, j] = -1;

					gemasTablero [i, j] = UnityEngine.Random.Range (0, 5);
					
				}
			}

			GetComponent<MostrarTablero> ().ok = true;

			GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido;
			GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();



		}


	}



}
