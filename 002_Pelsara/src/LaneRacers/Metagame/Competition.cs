/*
 * Holds the competitors in one competition, with helpers to order them and to list their locales.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public class Competition
    {
        [SerializeField] public List<Competitor> Competitors = new List<Competitor>();

        public void Sort()
        {
            // Uses the competitors' own comparison. List.Sort throws InvalidOperationException if
            // the elements cannot be compared.
            Competitors.Sort();
        }

        public List<UI.PlayerLabels.Locale> GetLocalesInCompetition()
        {
            var locales = new List<UI.PlayerLabels.Locale>();
            // One entry per competitor in list order, so duplicate locales are kept.
            for (int i = 0; i < Competitors.Count; i++)
            {
                locales.Add(Competitors[i].GetLocale());
            }

            return locales;
        }
    }
}
