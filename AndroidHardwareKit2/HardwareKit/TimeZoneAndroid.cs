/*
 * Maps a .NET TimeZoneInfo to an integer index in an embedded table of zones. Each row gives a
 * base UTC offset in hours and, optionally, a daylight period with start and end transitions.
 * translate loads the table into the static IOS dictionary through PopulateDict, which builds each
 * row's daylight part with DayLightPeriod.FromString and DaylightTransition.FromString. It then
 * scans indexes in ascending order, first for an offset match whose daylight start agrees with the
 * zone, then for an offset match alone. It returns 0 when nothing matches or anything throws. The
 * nested types can also turn transitions into dates for a given year and test whether a moment
 * falls inside a daylight window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zaltatia.HardwareKit
{
	public class TimeZoneAnd
	{
		/// <summary>
		/// Filled by translate from ListCompareIndex and keyed by each row's first column; its keys
		/// are the indexes translate returns.
		/// </summary>
		public static Dictionary<int, TimeZoneInfos> IOS = new Dictionary<int, TimeZoneInfos>();
		public static Dictionary<int, TimeZoneInfos> Android = new Dictionary<int, TimeZoneInfos>();
		/// <summary>
		/// One row per line in the form key|offset|bias|start|end, with offsets in hours and
		/// possibly fractional (such as -4.5 or 5.75). Rows without daylight saving leave the last
		/// three columns empty ("|||"). Start and end use the comma order read by
		/// DaylightTransition.FromString.
		/// </summary>
		static string ListCompareIndex = @"0|0|||
1|0|||
2|3|||
3|1|||
4|3|||
5|0|||
6|1|||
7|0|||
8|0|||
9|2|||
10|1|||
11|2|||
12|2|||
13|0|1|True,-1,7,29,-1|True,-1,10,26,-1
14|1|1|True,-1,3,30,-1|True,-1,10,26,-1
15|0|||
16|0|||
17|3|||
18|3|||
19|1|||
20|0|1|True,-1,7,29,-1|True,-1,10,26,-1
21|0|||
22|2|||
23|2|||
24|2|||
25|3|||
26|3|||
27|3|||
28|2|||
29|1|||
30|1|||
31|1|||
32|0|||
33|1|||
34|2|||
35|2|||
36|1|||
37|2|||
38|2|||
39|2|||
40|3|||
41|0|||
42|3|||
43|1|||
44|1|||
45|0|||
46|0|||
47|1|||
48|0|||
49|2|||
50|1|||
51|1|1|True,-1,9,7,-1|True,-1,4,5,-1
52|-10|1|True,-1,3,9,-1|True,-1,11,2,-1
53|-9|1|True,-1,3,9,-1|True,-1,11,2,-1
54|-4|||
55|-4|||
56|-3|||
57|-3|||
58|-3|||
59|-3|||
60|-3|||
61|-3|||
62|-3|||
63|-3|||
64|-3|||
65|-3|||
66|-3|||
67|-3|||
68|-3|||
69|-4|||
70|-4|1|True,-1,10,5,-1|True,-1,3,22,-1
71|-5|||
72|-3|||
73|-6|1|True,-1,4,6,-1|True,-1,10,26,-1
74|-4|||
75|-3|||
76|-6|||
77|-4|||
78|-4|||
79|-5|||
80|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
81|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
82|-4|1|True,-1,10,19,-1|True,-1,2,22,-1
83|-6|1|True,-1,4,6,-1|True,-1,10,26,-1
84|-4.5|||
85|-3|||
86|-5|||
87|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
88|-7|1|True,-1,4,6,-1|True,-1,10,26,-1
89|-6|||
90|-7|||
91|-4|1|True,-1,10,19,-1|True,-1,2,22,-1
92|-4|||
93|0|||
94|-8|1|True,-1,3,9,-1|True,-1,11,2,-1
95|-7|||
96|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
97|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
98|-4|||
99|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
100|-5|||
101|-6|||
102|-3|||
103|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
104|-3|1|True,-1,3,29,-1|True,-1,10,25,-1
105|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
106|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
107|-4|||
108|-4|||
109|-6|||
110|-5|||
111|-4|||
112|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
113|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
114|-7|||
115|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
116|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
117|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
118|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
119|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
120|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
121|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
122|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
123|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
124|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
125|-5|||
126|-9|1|True,-1,3,9,-1|True,-1,11,2,-1
127|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
128|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
129|-4|||
130|-4|||
131|-5|||
132|-8|1|True,-1,3,9,-1|True,-1,11,2,-1
133|-4|||
134|-3|||
135|-6|||
136|-4|||
137|-4|||
138|-4|||
139|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
140|-7|1|True,-1,4,6,-1|True,-1,10,26,-1
141|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
142|-6|1|True,-1,4,6,-1|True,-1,10,26,-1
143|-8|||
144|-6|1|True,-1,4,6,-1|True,-1,10,26,-1
145|-3|1|True,-1,3,9,-1|True,-1,11,2,-1
146|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
147|-6|1|True,-1,4,6,-1|True,-1,10,26,-1
148|-3|1|True,-1,10,5,-1|True,-1,3,8,-1
149|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
150|-4|||
151|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
152|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
153|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
154|-9|1|True,-1,3,9,-1|True,-1,11,2,-1
155|-2|||
156|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
157|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
158|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
159|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
160|-5|||
161|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
162|-3|||
163|-7|||
164|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
165|-4|||
166|-4|||
167|-4|||
168|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
169|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
170|-3|||
171|-6|||
172|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
173|-5|||
174|-8|1|True,-1,4,6,-1|True,-1,10,26,-1
175|-3|||
176|-4|1|True,-1,9,7,-1|True,-1,4,26,-1
177|-4|||
178|-3|1|True,-1,10,19,-1|True,-1,2,22,-1
179|-1|1|True,-1,3,30,-1|True,-1,10,26,-1
180|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
181|-9|1|True,-1,3,9,-1|True,-1,11,2,-1
182|-4|||
183|-3.5|1|True,-1,3,9,-1|True,-1,11,2,-1
184|-4|||
185|-4|||
186|-4|||
187|-4|||
188|-6|||
189|-6|||
190|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
191|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
192|-8|1|True,-1,3,9,-1|True,-1,11,2,-1
193|-5|1|True,-1,3,9,-1|True,-1,11,2,-1
194|-4|||
195|-8|1|True,-1,3,9,-1|True,-1,11,2,-1
196|-8|1|True,-1,3,9,-1|True,-1,11,2,-1
197|-6|1|True,-1,3,9,-1|True,-1,11,2,-1
198|-9|1|True,-1,3,9,-1|True,-1,11,2,-1
199|-7|1|True,-1,3,9,-1|True,-1,11,2,-1
200|8|||
201|7|||
202|10|||
203|11|||
204|5|||
205|12|1|True,-1,9,28,-1|True,-1,4,5,-1
206|-4|1|True,-1,9,7,-1|True,-1,4,26,-1
207|-3|||
208|12|1|True,-1,9,28,-1|True,-1,4,5,-1
209|3|||
210|6|||
211|1|1|True,-1,3,30,-1|True,-1,10,26,-1
212|3|||
213|6|||
214|2|1|True,-1,3,28,-1|True,-1,10,31,-1
215|12|||
216|5|||
217|5|||
218|5|||
219|3|||
220|3|||
221|4|1|True,-1,3,30,-1|True,-1,10,26,-1
222|7|||
223|2|1|True,-1,3,30,-1|True,-1,10,26,-1
224|6|||
225|8|||
226|8|||
227|8|||
228|5.5|||
229|2|1|True,-1,3,28,-1|True,-1,10,31,-1
230|6|||
231|9|||
232|4|||
233|5|||
234|2|1|True,-1,3,28,-1|True,-1,9,26,-1
235|8|||
236|2|1|True,-1,3,28,-1|True,-1,9,26,-1
237|7|||
238|8|||
239|7|||
240|9|||
241|7|||
242|9|||
243|2|1|True,-1,3,28,-1|True,-1,10,26,-1
244|4.5|||
245|12|||
246|5|||
247|8|||
248|5.75|||
249|5.75|||
250|10|||
251|5.5|||
252|8|||
253|8|||
254|8|||
255|3|||
256|8|||
257|12|||
258|8|||
259|8|||
260|4|||
261|2|1|True,-1,3,30,-1|True,-1,10,26,-1
262|7|||
263|7|||
264|7|||
265|5|||
266|7|||
267|7|||
268|9|||
269|3|||
270|6|||
271|6.5|||
272|3|||
273|11|||
274|5|||
275|9|||
276|8|||
277|8|||
278|8|||
279|5|||
280|4|||
281|3.5|1|True,-1,3,22,-1|True,-1,9,22,-1
282|6|||
283|9|||
284|8|||
285|8|||
286|11|||
287|7|||
288|11|||
289|10|||
290|6|||
291|4|||
292|-1|1|True,-1,3,30,-1|True,-1,10,26,-1
293|-4|1|True,-1,3,9,-1|True,-1,11,2,-1
294|0|1|True,-1,3,30,-1|True,-1,10,26,-1
295|-1|||
296|0|1|True,-1,3,30,-1|True,-1,10,26,-1
297|0|1|True,-1,3,30,-1|True,-1,10,26,-1
298|0|||
299|-2|||
300|0|||
301|-3|||
302|9.5|1|True,-1,10,5,-1|True,-1,4,5,-1
303|10|||
304|9.5|1|True,-1,10,5,-1|True,-1,4,5,-1
305|10|1|True,-1,10,5,-1|True,-1,4,5,-1
306|9.5|||
307|8.75|||
308|10|1|True,-1,10,5,-1|True,-1,4,5,-1
309|10|||
310|10.5|0.5|True,-1,10,5,-1|True,-1,4,5,-1
311|10|1|True,-1,10,5,-1|True,-1,4,5,-1
312|8|||
313|10|1|True,-1,10,5,-1|True,-1,4,5,-1
314|1|1|True,-1,3,30,-1|True,-1,10,26,-1
315|1|1|True,-1,3,30,-1|True,-1,10,26,-1
316|2|1|True,-1,3,30,-1|True,-1,10,26,-1
317|1|1|True,-1,3,30,-1|True,-1,10,26,-1
318|1|1|True,-1,3,30,-1|True,-1,10,26,-1
319|1|1|True,-1,3,30,-1|True,-1,10,26,-1
320|1|1|True,-1,3,30,-1|True,-1,10,26,-1
321|2|1|True,-1,3,30,-1|True,-1,10,26,-1
322|1|1|True,-1,3,30,-1|True,-1,10,26,-1
323|1|1|True,-1,3,30,-1|True,-1,10,26,-1
324|2|1|True,-1,3,30,-1|True,-1,10,26,-1
325|1|1|True,-1,3,30,-1|True,-1,10,26,-1
326|0|1|True,-1,3,30,-1|True,-1,10,26,-1
327|1|1|True,-1,3,30,-1|True,-1,10,26,-1
328|0|1|True,-1,3,30,-1|True,-1,10,26,-1
329|2|1|True,-1,3,30,-1|True,-1,10,26,-1
330|0|1|True,-1,3,30,-1|True,-1,10,26,-1
331|2|1|True,-1,3,30,-1|True,-1,10,26,-1
332|0|1|True,-1,3,30,-1|True,-1,10,26,-1
333|3|||
334|2|1|True,-1,3,30,-1|True,-1,10,26,-1
335|0|1|True,-1,3,30,-1|True,-1,10,26,-1
336|1|1|True,-1,3,30,-1|True,-1,10,26,-1
337|0|1|True,-1,3,30,-1|True,-1,10,26,-1
338|1|1|True,-1,3,30,-1|True,-1,10,26,-1
339|1|1|True,-1,3,30,-1|True,-1,10,26,-1
340|1|1|True,-1,3,30,-1|True,-1,10,26,-1
341|2|1|True,-1,3,30,-1|True,-1,10,26,-1
342|3|||
343|1|1|True,-1,3,30,-1|True,-1,10,26,-1
344|4|||
345|1|1|True,-1,3,30,-1|True,-1,10,26,-1
346|1|1|True,-1,3,30,-1|True,-1,10,26,-1
347|1|1|True,-1,3,30,-1|True,-1,10,26,-1
348|1|1|True,-1,3,30,-1|True,-1,10,26,-1
349|2|1|True,-1,3,30,-1|True,-1,10,26,-1
350|1|1|True,-1,3,30,-1|True,-1,10,26,-1
351|4|||
352|1|1|True,-1,3,30,-1|True,-1,10,26,-1
353|1|1|True,-1,3,30,-1|True,-1,10,26,-1
354|2|1|True,-1,3,30,-1|True,-1,10,26,-1
355|1|1|True,-1,3,30,-1|True,-1,10,26,-1
356|2|1|True,-1,3,30,-1|True,-1,10,26,-1
357|1|1|True,-1,3,30,-1|True,-1,10,26,-1
358|2|1|True,-1,3,30,-1|True,-1,10,26,-1
359|1|1|True,-1,3,30,-1|True,-1,10,26,-1
360|2|1|True,-1,3,30,-1|True,-1,10,26,-1
361|1|1|True,-1,3,30,-1|True,-1,10,26,-1
362|1|1|True,-1,3,30,-1|True,-1,10,26,-1
363|1|1|True,-1,3,30,-1|True,-1,10,26,-1
364|2|1|True,-1,3,30,-1|True,-1,10,26,-1
365|4|||
366|1|1|True,-1,3,30,-1|True,-1,10,26,-1
367|1|1|True,-1,3,30,-1|True,-1,10,26,-1
368|2|1|True,-1,3,30,-1|True,-1,10,26,-1
369|1|1|True,-1,3,30,-1|True,-1,10,26,-1
370|0|||
371|3|||
372|6|||
373|7|||
374|6.5|||
375|3|||
376|5|||
377|4|||
378|5|||
379|4|||
380|3|||
381|4|||
382|13|1|True,-1,9,28,-1|True,-1,4,5,-1
383|12|1|True,-1,9,28,-1|True,-1,4,5,-1
384|12.75|1|True,-1,9,28,-1|True,-1,4,5,-1
385|10|||
386|-6|1|True,-1,9,6,-1|True,-1,4,25,-1
387|11|||
388|13|||
389|13|||
390|12|1|True,-1,10,26,-1|True,-1,1,18,-1
391|12|||
392|-6|||
393|-9|||
394|11|||
395|10|||
396|-10|||
397|-10|||
398|14|||
399|11|||
400|12|||
401|12|||
402|-9.5|||
403|-11|||
404|12|||
405|-11|||
406|11.5|||
407|11|||
408|-11|||
409|9|||
410|-8|||
411|11|||
412|11|||
413|10|||
414|-10|||
415|10|||
416|-10|||
417|12|||
418|13|||
419|10|||
420|12|||
421|12|||
";
		/// <summary>
		/// One daylight transition rule, either a fixed calendar date or the Nth given weekday of a
		/// month.
		/// </summary>
		public class DaylightTransition
		{
			
			public bool is_FixedDate;
			public int DayOfWeek;
			public int WeekOfMonth;
			public int Month;
			public int Day;
			/// <summary>
			/// Field order here (fixed flag, weekday, month, day, week) is the order FromString
			/// reads back, so the two round-trip.
			/// </summary>
			public string ToString()
			{
				return is_FixedDate + "," + DayOfWeek.ToString () + "," + Month.ToString () + "," + Day.ToString () + "," + WeekOfMonth.ToString ();
			}
			public static DaylightTransition FromString(string value)
			{
				var parts = value.Split (',');
				// Expects exactly five comma-separated parts; fewer parts throw
				// IndexOutOfRangeException and non-numeric parts throw FormatException.
				return new DaylightTransition { is_FixedDate = bool.Parse(parts[0]), DayOfWeek = int.Parse(parts[1]), Month = int.Parse(parts[2]), Day = int.Parse(parts[3]), WeekOfMonth = int.Parse(parts[4])};
			}
			public static DaylightTransition FromTransitionSystem(TimeZoneInfo.TransitionTime value)
			{
				// DayOfWeek is stored as its integer value (Sunday is 0), so it can be compared
				// with DateTime.DayOfWeek cast to int in GetDateForYear.
				return new DaylightTransition { is_FixedDate = value.IsFixedDateRule, Month = value.Month, Day = value.Day, DayOfWeek = (int)value.DayOfWeek, WeekOfMonth = value.Week };
			}
			public DateTime GetDateForYear(int Year)
			{
				DateTime date = new DateTime ();
				// A fixed rule builds the date directly, so a day the month lacks in that year
				// makes the DateTime constructor throw.
				if (is_FixedDate) {
					date = new DateTime (Year, Month, Day);
				}
				else
				{
					// Counts matching weekdays from the 1st and stops on the WeekOfMonth-th one.
					// If WeekOfMonth is zero, negative or larger than the number of such weekdays,
					// the counter never reaches 0 and the loop ends on the month's last day.
					int weeksLeft = WeekOfMonth;
					for (int d = 1; d <= DateTime.DaysInMonth (Year, Month); d++) {
						date = new DateTime (Year, Month, d);
						if ((int)date.DayOfWeek == DayOfWeek) {
							weeksLeft--;
							if (weeksLeft == 0) {
								break;
							}
						}
					}
					// Steps back to the nearest day on or before date with the wanted weekday.
					// After a break the offset is 0. If the loop ran out on a Wednesday (3) while
					// Sunday (0) is wanted, (3-0+7)%7 is 3, so it moves back three days to the
					// last Sunday.
					date = date.AddDays (-(((int)date.DayOfWeek - DayOfWeek + 7) % 7));
				}
				return date;
			}
		}
		/// <summary>
		/// A daylight window between two transitions plus the bias value read from a table row's
		/// third column.
		/// </summary>
		public class DayLightPeriod
		{
			
			public DaylightTransition Start;
			public DaylightTransition End;
			public double NormalTimeBias;
			public string ToString()
			{
				// Formats the bias with the invariant culture so FromString, which also parses
				// invariantly, reads it back on any device locale.
				return NormalTimeBias.ToString (CultureInfo.InvariantCulture) + "|" + Start.ToString () + "|" + End.ToString ();
			}

			public static DayLightPeriod FromString(string value)
			{
				var outD = new DayLightPeriod ();
				var parts = value.Split('|');
				outD.NormalTimeBias = double.Parse (parts [0], CultureInfo.InvariantCulture);
				outD.Start = DaylightTransition.FromString (parts [1]);
				outD.End = DaylightTransition.FromString (parts [2]);
				return outD;
			}
			/// <summary>
			/// The windows are built from the current UTC year rather than from CurrentDate's year.
			/// Both ends are inclusive and compared in ticks, and each end is midnight of its date.
			/// </summary>
			public bool IsWithin(DateTime CurrentDate)
			{
				int dateA = DateTime.UtcNow.Year;
				int dateB = DateTime.UtcNow.Year;
				// A start month after the end month means the window wraps over New Year. Start
				// 10/5 and end 4/5 in year Y give two windows: Y-1 Oct 5 to Y Apr 5, then Y Oct 5
				// to Y+1 Apr 5.
				if (Start.GetDateForYear(dateA).Month > End.GetDateForYear(dateB).Month) {
					--dateA;
					if (CurrentDate.Ticks >= this.Start.GetDateForYear (dateA).Ticks && CurrentDate.Ticks <= End.GetDateForYear (dateB).Ticks) {
						return true;
					}
					dateA++;
					++dateB;
					if (CurrentDate.Ticks >= Start.GetDateForYear(dateA).Ticks && CurrentDate.Ticks <= End.GetDateForYear(dateB).Ticks) {
						return true;
					}
					return false;
				}
				// A non-wrapping window lies inside the current year alone.
				if (CurrentDate.Ticks >= Start.GetDateForYear (dateA).Ticks && CurrentDate.Ticks <= End.GetDateForYear (dateB).Ticks) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Table row after parsing; GotDayLight stays null when the row's daylight columns are
		/// empty.
		/// </summary>
		public class TimeZoneInfos
		{
			public double UTCOffset;
			public DayLightPeriod GotDayLight;
		}
		/// <summary>
		/// Fills output in place from rows separated by '\n'. Any exception stops the loop
		/// silently, leaving the entries added before it. The table's trailing newline yields a
		/// final empty row whose int.Parse throws, which ends parsing after the last real row.
		/// </summary>
		public static void PopulateDict(string value,ref Dictionary<int,TimeZoneInfos> output)
		{
			try{
				foreach (string item in value.Split('\n')) {
					var parts = item.Split ('|');
					var info = new TimeZoneInfos ();
					int key = int.Parse (parts [0]);
					info.UTCOffset = double.Parse (parts [1],CultureInfo.InvariantCulture);
					// Rows written as "|||" split into empty strings, so only rows with a bias
					// column get a daylight period.
					if (parts [2] != "") {
						// Rejoins columns 2 to 4 into the pipe-separated form that
						// DayLightPeriod.FromString splits again.
						info.GotDayLight = DayLightPeriod.FromString (parts [2] + "|" + parts [3] + "|" + parts [4]);
					}
					// Add throws on a key already present, so filling a dictionary a second time
					// stops at the first row and adds nothing.
					output.Add (key, info);
				}
			}catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns the lowest key that matches, or 0 when no key matches or an exception is thrown.
		/// </summary>
		public static int translate( TimeZoneInfo value)
		{
			try{
				// Every call reparses the table. After the first call the duplicate-key exception
				// in PopulateDict leaves IOS unchanged.
				PopulateDict(ListCompareIndex,ref IOS);
				// Start off by checking if you can find a match with value.SupportsDaylightSavingTime
				for (int i = 0; i < IOS.Keys.Count; i++) {
					if (IOS.ContainsKey (i)) {
						// Offsets are compared with exact double equality against
						// BaseUtcOffset.TotalHours, for example -5 against a zone five hours
						// behind UTC.
						if (IOS [i].UTCOffset == value.BaseUtcOffset.TotalHours) {
							// A zone without daylight saving takes the first row with equal offset
							// and no daylight columns. A zone at -5 with no daylight saving
							// returns 71, the first such row.
							if (!value.SupportsDaylightSavingTime && IOS [i].GotDayLight == null) {
								return i;
							}
							if (IOS [i].GotDayLight != null) {
								foreach (var rule in value.GetAdjustmentRules()) {
									// Only the adjustment rule in force on the fixed reference
									// date in the code is compared with the table.
									if (rule.DateStart <= new DateTime (2014, 7, 18) && new DateTime (2014, 7, 18) <= rule.DateEnd) {
										// Matches on the start transition's month and day only. A
										// daylight-saving zone at -5 whose rule starts in month 3
										// on day 9 passes rows 79 and 86 (no daylight) and returns
										// 97.
										if (rule.DaylightTransitionStart.Month == IOS [i].GotDayLight.Start.Month) {
											if (rule.DaylightTransitionStart.Day == IOS [i].GotDayLight.Start.Day) {
												return i;
											}
										}
									}
								}
							}
						}
					}
				}
				// Fall back to simple UTC offsets
				for (int i= 0; i < IOS.Keys.Count; i++)
				{
					// Second pass ignores daylight entirely, so a daylight-saving zone at -5 whose
					// rule matched no row returns 71.
					if(IOS.ContainsKey(i))
					{
						if(IOS[i].UTCOffset == value.BaseUtcOffset.TotalHours)
						{
							return i;
						}
					}
				}
				// Also reached when no table row has the zone's offset, so 0 stands both for row 0
				// and for no match.
				return 0;
			}catch(Exception){
				return 0;
			}

		
		}
	}
}
