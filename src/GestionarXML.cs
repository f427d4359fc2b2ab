using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads the saved data (wins, losses, sound) into IniciarDatos.Instance.datos when the game
/// starts, and writes it back each time guardarOk is set. Without a file the defaults stay.
/// </summary>
public class GestionarXML : MonoBehaviour {

    public static bool cargadoOk;

    public bool guardarOk;

    private string RutaArchivo()
    {
        return Path.Combine(Application.persistentDataPath, "datos.xml");
    }

	// Use this for initialization
	void Start () {
        if (File.Exists(RutaArchivo()))
        {
            XmlSerializer serializador = new XmlSerializer(typeof(DatosMovil));
            using (FileStream archivo = File.OpenRead(RutaArchivo()))
            {
                IniciarDatos.Instance.datos = (DatosMovil)serializador.Deserialize(archivo);
            }
        }
        cargadoOk = true;
	}

	// Update is called once per frame
	void Update () {
        if (guardarOk)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            XmlSerializer serializador = new XmlSerializer(typeof(DatosMovil));
            using (FileStream archivo = File.Create(RutaArchivo()))
            {
                serializador.Serialize(archivo, IniciarDatos.Instance.datos);
            }
            guardarOk = false;
        }
	}
}
