/*
 * Wraps the Android pressure sensor behind IBaroMeterDrv. The constructor takes the first pressure
 * sensor that SensorManager lists. Connect registers this object as that sensor's listener, and
 * each reading is turned into an altitude and raised through AltitudeChanged. Disconnect or
 * Dispose unregister the listener.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;

using Ixrora.BarometerDrv_Interfaces;

namespace Ixrora.BaroMeterDrv_Droid
{
    public class BaroMeterDrv_Droid : Java.Lang.Object, IDisposable, IBaroMeterDrv, ISensorEventListener
    {
	bool m_disposed;

	protected SensorManager m_manager;
        protected Sensor m_barometer;

	public event EventHandler<AltitudeEventArgs> AltitudeChanged;

        public BaroMeterDrv_Droid()
	{
	    Context context = Android.App.Application.Context;
	    m_manager = (SensorManager) context.GetSystemService(Context.SensorService);
            IList<Sensor> barolist = m_manager.GetSensorList(SensorType.Pressure);
            // When the device lists no pressure sensor, m_barometer stays null, and
            // IsBaroMeterAvailable reports false.
            if (barolist.Count >= 1)
	    {
                m_barometer = barolist[0];
	    } // if
	    else
	    {
                m_barometer = null;
	    } // else
	} // BaroMeterDrv_Droid


        public void Dispose() 
	{
	    Dispose(true);
	    GC.SuppressFinalize(this);
	} // Dispose

	protected virtual void Dispose(bool disposing)
	{
	    // Later Dispose calls return here, so the listener is unregistered only once.
	    if (m_disposed)
	    {
		return;
	    } // if
	    m_disposed = true;
	    if (disposing)
	    {
		m_manager.UnregisterListener(this);
		base.Dispose();
	    } // if
	} // Dispose

	bool IBaroMeterDrv.IsBaroMeterAvailable
	{
	    get
	    {
                if (m_barometer != null)
		{
		    return true;
		} // if
		else
		{
		    return false;
		} // else
	    } // get
	} // IsBaroMeterAvailable

        void IBaroMeterDrv.Connect()
	{
	    m_manager.RegisterListener(this, m_barometer, SensorDelay.Normal);
	} // Connect

	void IBaroMeterDrv.Disconnect()
	{
            m_manager.UnregisterListener(this);
	} // Disconnect

	bool IBaroMeterDrv.IsConnected()
	{
	    return false;
	} // IsConnected

	public void OnSensorChanged(SensorEvent pressureEvent)
	{
	    // Readings that arrive with no subscriber are dropped without computing an altitude.
	    if (AltitudeChanged != null)
	    {
		// Standard sea-level pressure in hPa is the reference, so a reading of 1013.25 hPa gives
		// an altitude of 0.
		float msl = 1013.25f;
		// For a pressure sensor, Values[0] is the pressure in hPa.
		float pressure = pressureEvent.Values[0];
		float altitude = SensorManager.GetAltitude(msl, pressure);
		AltitudeEventArgs e = new AltitudeEventArgs();
		e.BaroMeterAltitude = altitude;
		e.MsgTimeReceived = DateTime.Now;
		AltitudeChanged(this, e);
	    } // if
	} // OnSensorChanged

	public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
	{
	} // OnAccuracyChanged
    }
}
