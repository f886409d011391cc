// Stand-in for the pie-chart UI example of the Transitional Objects asset (not the vendor's): keeps its data and each slice's share; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PieStatData
{
	public string StatName;
	public float StatValue;
}

public class PieChart : MonoBehaviour
{
	public List<PieStatData> pieData = new List<PieStatData>();
	internal float playTime = 1f;
	// Each slice's share of the total (0..1), as of the last GeneratePieChart/UpdateData.
	public List<float> shares = new List<float>();
	// How far the slices have grown in (0 after Reset, 1 when played out).
	internal float Fill { get; private set; }
	public bool Init { get; private set; }
	bool playing;

	public void GeneratePieChart(params PieStatData[] data)
	{
		pieData = new List<PieStatData>(data);
		Init = true;
		UpdateData();
	}

	public void UpdateData()
	{
		float total = 0;
		foreach (var d in pieData) total += d.StatValue;
		shares.Clear();
		foreach (var d in pieData) shares.Add(total > 0 ? d.StatValue / total : 0f);
	}

	public void Reset()
	{
		playing = false;
		Fill = 0;
	}

	public void PlayPieChart()
	{
		Fill = 0;
		playing = true;
	}

	void Update()
	{
		if (!playing) return;
		Fill = playTime > 0 ? Mathf.Clamp(Fill + Time.deltaTime / playTime, 0f, 1f) : 1f;
		if (Fill >= 1f) playing = false;
	}
}
