/*
 * Gives every scenario the shared rain and lighting plus an end callback, hard-starts the first,
 * and whenever one ends starts a random one, possibly the same, for scenario_time.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {
    public BasicWeatherScenario[] scenarios;
    public MyRainScript rain;
    public Lighting lighting;
    public float scenario_time = 300f;

    public void Init() {
        foreach (BasicWeatherScenario scenario in scenarios) {
            scenario.Init(rain, lighting);
            scenario.EndScenarioEvent = NextScenario;
        }
        scenarios[0].HardStartScenario(scenario_time);
    }

    void NextScenario() {
        scenarios[Random.Range(0, scenarios.Length)].StartScenario(scenario_time);
    }
}
