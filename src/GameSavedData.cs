/*
 * A serializable record that Save and Load in ValoresGlobales fill field by field. The
 * configuration file reuses it with only configuracion_guardada set. Vectors are stored as "x,y,z"
 * strings.
 */
using UnityEngine;

[System.Serializable]
public class GameSavedData {

	/// <summary>
	/// Load compares version and revision with its own values and wipes the slot on any difference.
	/// </summary>
	public int version;
	public int revision;
	public int last_saved_level;
	public int[] global_estado;
	public int[] puertas_estado;
	public int[] puertas_ya_visitadas;
	public int[] triggers_estado;
	public int[] zonas_estado;
	public configuracion configuracion_guardada;
	public objeto_trasladado[] objetos_trasladados;
	public string[] pos_objeto_trasladado;
	/// <summary>
	/// Each entry holds x, y and then the z rotation angle in place of a depth, as
	/// SaveOverworldCurrentState writes it.
	/// </summary>
	public string[] pos_objeto_rotado;
	public int id_focus_point;
	public int id_puerta;
	public int[] interruptores_estado;
	public int[] zonas_negativas_estado;
	public Personaje.tipo_movimiento last_tipo_movimiento;
	public int[] tutoriales_estado;
	public int[] coleccionables_estado;

	[System.Serializable]
	public struct configuracion{
		public int nuevo_idioma;
		public float nuevo_volumen;
		public bool nuevo_antialiasing;
		public bool nuevo_tilt;
		public bool nuevo_vsync;
		public int nueva_calidad;
		public int resolution_ancho;
		public int resolution_alto;
		public bool nuevo_fullscreen;
	}

	[System.Serializable]
	public struct objeto_trasladado{
		public string position;
		public string scale;
		public string rotation;
	}

}
