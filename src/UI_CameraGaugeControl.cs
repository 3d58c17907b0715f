/*
 * Edits four camera parameters (distance, height, width and quarter damping) with sliders and step
 * buttons, and pushes them to the CameraManager on the main camera. Each CameraGauge pairs a
 * slider and a label with a range and the last value. A slider holds a 0..1 fraction that maps
 * linearly into that range. Awake sets the ranges, finds the widgets, wires the buttons and puts
 * every slider at the value 1.0. Once Start has found the CameraManager, LateUpdate reads all
 * sliders each frame and sends the four values. The step buttons change a value directly, move its
 * slider to match and send at once.
 */
using UnityEngine;

public class UI_CameraGaugeControl : BaseUIComponent
{
	/// <summary>
	/// Per-parameter state. m_fValue is in the parameter's own range, not the slider's 0..1
	/// fraction.
	/// </summary>
	class CameraGauge
	{
		public UISlider m_slider = null;
		public UILabel	m_label = null;

		public float m_fMax = 0;
		public float m_fMin = 0;
		public float m_fValue = 0;
	}

	CameraManager m_CameraManager = null;
	CameraGauge m_cgDistance = new CameraGauge();
	CameraGauge m_cgHeight = new CameraGauge();
	CameraGauge m_cgWidth = new CameraGauge();
	CameraGauge m_cgQuarterDamping = new CameraGauge();

	void Awake()
	{

		m_cgDistance.m_fMax = 10.0f;
		m_cgDistance.m_fMin = 0.0f;

		m_cgHeight.m_fMax = 10.0f;
		m_cgHeight.m_fMin = 0.0f;

		m_cgWidth.m_fMax = 10.0f;
		// Width's minimum is 0.05 rather than 0, so the same value gives Width a slightly
		// different slider fraction than the other three.
		m_cgWidth.m_fMin = 0.05f;

		m_cgQuarterDamping.m_fMax = 10.0f;
		m_cgQuarterDamping.m_fMin = 0.0f;

		m_cgDistance.m_label = this.transform.Find("Distance/Lb_Value").GetComponent<UILabel>();
		m_cgHeight.m_label = this.transform.Find("Height/Lb_Value").GetComponent<UILabel>();
		m_cgWidth.m_label = this.transform.Find("Width/Lb_Value").GetComponent<UILabel>();
		m_cgQuarterDamping.m_label = this.transform.Find("QuarterDamping/Lb_Value").GetComponent<UILabel>();

		m_cgDistance.m_slider = this.transform.Find("Distance/Slider").GetComponent<UISlider>();
		m_cgHeight.m_slider = this.transform.Find("Height/Slider").GetComponent<UISlider>();
		m_cgWidth.m_slider = this.transform.Find("Width/Slider").GetComponent<UISlider>();
		m_cgQuarterDamping.m_slider = this.transform.Find("QuarterDamping/Slider").GetComponent<UISlider>();

		UIButton btnInit = transform.Find("Bt_Init").GetComponent<UIButton>();
		EventDelegate.Set(btnInit.onClick, new EventDelegate.Callback(InitSlider));


		// Size of one button step, in each gauge's own units, shared by all four gauges.
		float fSrcValue = 0.02f;

		UIButton btnDisIncrease = this.transform.Find("Distance/Bt_Increase").GetComponent<UIButton>();
		EventDelegate.Set(btnDisIncrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgDistance,fSrcValue,true);
			});


		UIButton btnDisDecrease = this.transform.Find("Distance/Bt_Decrease").GetComponent<UIButton>();
		EventDelegate.Set(btnDisDecrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgDistance,fSrcValue,false);

			});


		UIButton btnHeightIncrease = this.transform.Find("Height/Bt_Increase").GetComponent<UIButton>();
		EventDelegate.Set(btnHeightIncrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgHeight,fSrcValue,true);
			});

		UIButton btnHeightDecrease = this.transform.Find("Height/Bt_Decrease").GetComponent<UIButton>();
		EventDelegate.Set(btnHeightDecrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgHeight,fSrcValue,false);
			});




		UIButton btnWidthIncrease = this.transform.Find("Width/Bt_Increase").GetComponent<UIButton>();
		EventDelegate.Set(btnWidthIncrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgWidth,fSrcValue,true);
			});


		UIButton btWidthDecrease = this.transform.Find("Width/Bt_Decrease").GetComponent<UIButton>();
		EventDelegate.Set(btWidthDecrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgWidth,fSrcValue,false);

			});



		UIButton btQDampingIncrease = this.transform.Find("QuarterDamping/Bt_Increase").GetComponent<UIButton>();
		EventDelegate.Set(btQDampingIncrease.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgQuarterDamping,fSrcValue,true);
			});



		UIButton btQuarterDamping = this.transform.Find("QuarterDamping/Bt_Decrease").GetComponent<UIButton>();
		EventDelegate.Set(btQuarterDamping.onClick, 
			delegate()
			{
				SetSliderByButton(m_cgQuarterDamping,fSrcValue,false);

			});

		// Sliders start at the fraction for 1.0. m_fValue stays 0 until the first LateUpdate after
		// Start reads the sliders.
		InitSlider();
	}

	void Start()
	{
		Camera cam = Camera.main;
		// The manager is found here rather than in Awake. SetSlider skips all work while it is
		// null.
		m_CameraManager = cam.gameObject.GetComponent<CameraManager>();
	}

	void LateUpdate()
	{
		SetSlider();
	}

	void InitSlider()
	{
		InitEachSlider(m_cgDistance.m_slider,m_cgDistance.m_fMin,m_cgDistance.m_fMax);
		InitEachSlider(m_cgHeight.m_slider,m_cgHeight.m_fMin,m_cgHeight.m_fMax);
		InitEachSlider(m_cgWidth.m_slider,m_cgWidth.m_fMin,m_cgWidth.m_fMax);
		InitEachSlider(m_cgQuarterDamping.m_slider,m_cgQuarterDamping.m_fMin,m_cgQuarterDamping.m_fMax);
	}

	void InitEachSlider(UISlider slider, float fMin, float fMax)
	{
		float fValue = 1.0f;
		// Maps the value 1.0 into a slider fraction. Range 0..10 gives 0.1, and Width's 0.05..10
		// gives 0.95 / 9.95, about 0.0955.
		slider.value = (fValue - fMin) / (fMax - fMin);
	}

	void SetSlider()
	{
		// Nothing is read or sent before Start has found the CameraManager.
		if (m_CameraManager == null)
			return;
		m_cgDistance.m_fValue = CalcurateValue(m_cgDistance.m_slider,m_cgDistance.m_label,m_cgDistance.m_fMin,m_cgDistance.m_fMax,m_cgDistance.m_fValue);
		m_cgHeight.m_fValue = CalcurateValue(m_cgHeight.m_slider,m_cgHeight.m_label,m_cgHeight.m_fMin,m_cgHeight.m_fMax,m_cgHeight.m_fValue);
		m_cgWidth.m_fValue = CalcurateValue(m_cgWidth.m_slider,m_cgWidth.m_label,m_cgWidth.m_fMin,m_cgWidth.m_fMax,m_cgWidth.m_fValue);
		m_cgQuarterDamping.m_fValue = CalcurateValue(m_cgQuarterDamping.m_slider,m_cgQuarterDamping.m_label,m_cgQuarterDamping.m_fMin,m_cgQuarterDamping.m_fMax,m_cgQuarterDamping.m_fValue);

		// Sent every frame, whether or not any value changed.
		m_CameraManager.ChangeCameraValue(m_cgDistance.m_fValue,m_cgHeight.m_fValue,m_cgWidth.m_fValue,m_cgQuarterDamping.m_fValue);
	}

	float CalcurateValue(UISlider slider, UILabel label,float fMin, float fMax,float fValue)
	{
		// Inverse of the mapping in InitEachSlider: a fraction of 0.25 on range 0..10 gives 2.5.
		// The label is rewritten only when the value changes, so a still slider leaves its text
		// alone.
		float fChecker = (fMax - fMin) * slider.value + fMin;
		if (fValue != fChecker)
		{
			fValue = fChecker;
			label.text = fValue.ToString();
		}
		return fValue;
	}

	void SetSliderByButton(CameraGauge cgTemp, float fSrcValue,bool bCheckIncrease)
	{
		if (bCheckIncrease)
		{
			// Clamps to the range. From 9.99, an increase of 0.02 goes straight to 10 instead of
			// 10.01, and landing exactly on a limit also snaps to it.
			if (cgTemp.m_fValue + fSrcValue < cgTemp.m_fMax )
				cgTemp.m_fValue += fSrcValue;
			else
			{
				cgTemp.m_fValue = cgTemp.m_fMax;

			}

		}
		else
		{
			if (cgTemp.m_fValue - fSrcValue > cgTemp.m_fMin)

				cgTemp.m_fValue -= fSrcValue;
			else
				cgTemp.m_fValue = cgTemp.m_fMin;

		}

		cgTemp.m_label.text = cgTemp.m_fValue.ToString();
		// Moves the slider to match the new value, so the next LateUpdate reads back the same
		// value (up to float rounding) instead of undoing the click.
		cgTemp.m_slider.value = (cgTemp.m_fValue - cgTemp.m_fMin) / (cgTemp.m_fMax - cgTemp.m_fMin);
		
		// Sends immediately instead of waiting for the next LateUpdate.
		m_CameraManager.ChangeCameraValue(m_cgDistance.m_fValue,m_cgHeight.m_fValue,m_cgWidth.m_fValue,m_cgQuarterDamping.m_fValue);

	}

}
