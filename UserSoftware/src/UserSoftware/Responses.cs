/*
 * Defines the upload result types that the uploaders return. UploadResponse carries an error flag
 * and description mapped to the JSON keys error and error_description. Its static Failed and
 * Success helpers overwrite those two fields on an existing instance and return it, so a
 * deserialized or freshly created subclass can be marked in one call. TrainingPeaksUploadResponse
 * adds the workout fields of a Training Peaks upload reply, each mapped onto the JSON name of the
 * same spelling.
 */
using Newtonsoft.Json;

namespace UserSoftware
{
	public class UploadResponse
	{
		/// <summary>
		/// Mutates and returns the passed instance rather than creating one, so the subclass type
		/// and any deserialized fields survive; u must not be null.
		/// </summary>
		public static UploadResponse Failed(string why, UploadResponse u)
		{
			u.Response_Error = true;
			u.Response_Error_Description = why;
			return u;
		}

		/// <summary>
		/// Overwrites any error values read from the JSON with false and a fixed description.
		/// </summary>
		public static UploadResponse Success(UploadResponse u)
		{
			u.Response_Error = false;
			u.Response_Error_Description = "All right";
			return u;
		}

		[JsonProperty("error")]
		public bool Response_Error { get; set; }

		[JsonProperty("error_description")]
		public string Response_Error_Description { get; set; }
	}

	/// <summary>
	/// Most metrics are typed as string, so Json.NET keeps the reply's values as text. Only
	/// AthleteId, Distance, Id and TotalTime are numeric.
	/// </summary>
	public class TrainingPeaksUploadResponse : UploadResponse
	{
		/// <summary>
		/// Ignore makes Json.NET skip a null value during deserialization, so the property stays 0
		/// instead of failing to convert null to int.
		/// </summary>
		[JsonProperty("AthleteId", NullValueHandling = NullValueHandling.Ignore)]
		public int AthleteId { get; set; }

		[JsonProperty("CadenceAverage")]
		public string CadenceAverage { get; set; }

		[JsonProperty("CadenceMaximum")]
		public string CadenceMaximum { get; set; }

		[JsonProperty("Calories")]
		public string Calories { get; set; }

		[JsonProperty("CaloriesPlanned")]
		public string CaloriesPlanned { get; set; }

		[JsonProperty("Completed")]
		public string Completed { get; set; }

		/// <summary>
		/// Same null handling as AthleteId: a null distance leaves 0.
		/// </summary>
		[JsonProperty("Distance", NullValueHandling = NullValueHandling.Ignore)]
		public double Distance { get; set; }

		[JsonProperty("DistanceCustomized")]
		public string DistanceCustomized { get; set; }

		[JsonProperty("DistancePlanned")]
		public string DistancePlanned { get; set; }

		[JsonProperty("ElevationAverage")]
		public string ElevationAverage { get; set; }

		[JsonProperty("ElevationGain")]
		public string ElevationGain { get; set; }

		[JsonProperty("ElevationPlanned")]
		public string ElevationPlanned { get; set; }

		[JsonProperty("ElevationLoss")]
		public string ElevationLoss { get; set; }

		[JsonProperty("ElevationMaximum")]
		public string ElevationMaximum { get; set; }

		[JsonProperty("ElevationMinimum")]
		public string ElevationMinimum { get; set; }

		[JsonProperty("Energy")]
		public string Energy { get; set; }

		[JsonProperty("EnergyPlanned")]
		public string EnergyPlanned { get; set; }

		[JsonProperty("HeartRateAverage")]
		public string HeartRateAverage { get; set; }

		[JsonProperty("HeartRateMaximum")]
		public string HeartRateMaximum { get; set; }

		[JsonProperty("HeartRateMinimum")]
		public string HeartRateMinimum { get; set; }

		[JsonProperty("Id", NullValueHandling = NullValueHandling.Ignore)]
		public int Id { get; set; }

		[JsonProperty("IF")]
		public string IF { get; set; }

		[JsonProperty("IFPlanned")]
		public string IFPlanned { get; set; }

		[JsonProperty("NormalizedPower")]
		public string NormalizedPower { get; set; }

		[JsonProperty("NormalizedSpeed")]
		public string NormalizedSpeed { get; set; }

		[JsonProperty("PowerAverage")]
		public string PowerAverage { get; set; }

		[JsonProperty("PowerMaximum")]
		public string PowerMaximum { get; set; }

		[JsonProperty("StartTime")]
		public string StartTime { get; set; }

		[JsonProperty("StartTimePlanned")]
		public string StartTimePlanned { get; set; }

		[JsonProperty("TempAvg")]
		public string TempAvg { get; set; }

		[JsonProperty("TempMax")]
		public string TempMax { get; set; }

		[JsonProperty("TempMin")]
		public string TempMin { get; set; }

		[JsonProperty("TorqueAverage")]
		public string TorqueAverage { get; set; }

		[JsonProperty("TorqueMaximum")]
		public string TorqueMaximum { get; set; }

		/// <summary>
		/// A null TotalTime likewise leaves 0.
		/// </summary>
		[JsonProperty("TotalTime", NullValueHandling = NullValueHandling.Ignore)]
		public double TotalTime { get; set; }

		[JsonProperty("TotalTimePlanned")]
		public string TotalTimePlanned { get; set; }

		[JsonProperty("TssActual")]
		public string TssActual { get; set; }

		[JsonProperty("TssCalculationMethod")]
		public string TssCalculationMethod { get; set; }

		[JsonProperty("TssPlanned")]
		public string TssPlanned { get; set; }

		[JsonProperty("VelocityAverage")]
		public string VelocityAverage { get; set; }

		[JsonProperty("VelocityPlanned")]
		public string VelocityPlanned { get; set; }

		/// <summary>
		/// WorkoutDay and StartTime stay as the raw strings sent, with no date parsing.
		/// </summary>
		[JsonProperty("WorkoutDay")]
		public string WorkoutDay { get; set; }

		[JsonProperty("WorkoutType")]
		public string WorkoutType { get; set; }
	}
	
}
