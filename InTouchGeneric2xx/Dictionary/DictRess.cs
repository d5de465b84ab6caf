using System;
using System.Collections.Generic;
using System.Linq;

using Android.Util;
using Android.Content;




#if (__MonoCS__)
using System.Xml.Schema;
#else
using Android.Content.Res;
#endif

namespace Dictionary
{
	public class DictRess
	{
		private static DictRess m_singleton = null;

		public static DictRess GetSingleton()
		{
			if (m_singleton == null)
			{
				m_singleton = new DictRess();
			}
			return m_singleton;
		}

		#region template
		private string template = @"pub_worlden.png
Connected
Searching spas...
days
from your favorites? You will no longer be able to access it unless you are on the same network.
. To be detected your spa needs to be on the same network.
A reminder has been added to your calendar
A temperature of 46.4°C (115.5°F) or greater has been detected for more than 30 seconds while the current draw was greater than the current written in the software for the direct output plus one ampere.
About
About this spa
Add a new spa
Add cold water to spa and let heater cool down; reset spa pack using current breaker. If the problem persists, contact your dealer.
Add cold water to spa and let heater cool down. This should remove the temperature greater than 46.4°C (115.5°F) condition.\\nDisconnect the device(s) from the OUT8 (direct output, no relay). This should remove the current draw greater than the current written in the software for the direct output plus one ampere condition.\\nThen reset the spa pack by shutting the breaker off than on again.\\n\\nIf problem still persists, replace in.xm2™. If not, reconnect the device(s) in OUT8 and reset the pack again. If the error comes back, replace the in.therm™. Contact a service technician in your area.
Add Economy
Add Filtration
Add to favorites
After several months of spa usage it is recommended that you contact your dealer to do a check-up on your spa
An error was detected during the learning mode
An error was detected during the learning mode.
Are you sure you want to delete the present schedule entry?
Are you sure you want to remove
Away from Home
Back
Basic filtration with no temperature change
Beach Party
beachparty
Beginner
BL
Blower
Pump
Light
Bubbles and laughter
Cancel
Change favorite's name
Change not allowed
Change the in.therm™ or the in.xm2™ for the appropriate version in the country of installation. Contact a service technician in your area.
Change Water
Change water
Change water delay
Check for upcoming Maintenance
Check input terminal connections to make sure they are correctly wired & tighten. Have a certified electrician verify the quality of the power lines.\\nIn North America, you should have 240v between L1 & L2 and 120v between each line and neutral.\\nIn Europe, you should have 230v between the line and neutral for single phase installation. For multi-phase installation, you should have 230v between each lines and the neutral and 400V between each line. If the problem persists, contact a service technician in your area.
Check-up
Check-up delay
Choose number of days between filter cleaning
Choose number of days between filter rinse
Choose number of days between spa check-up
Choose number of days between water change
Clean filter
Cleaning delay
Close
Communication error between the in.xm2™ and the in.therm™
Communication error between the Master and Slave pack.
Communication problem exists between in.xm2™ and the in.therm™.
Communication problem exists between Master and Slave pack.
Conserve all week during peak hours
Conserve during week back to normal on weekend
Cooling to
Current network :
Currently in ºC
Currently in ºF
Days
Delete
Delete schedule
Disconnect the low voltage remote heater cable and visually verify male connector pins to make sure they are not bent. Connect the low voltage remote heater cable again and pull a little on the cable to ensure the connector is properly locked in. Once the remote heater is detected the system will reset itself. If the above does not solve problem, it is more likely coming from the in.therm™ so replace it first but it may also come from the in.xm2™. Contact a service technician in your area.
DO NOT ENTER IN THE WATER. A hardware error was detected.
DO NOT ENTER IN THE WATER. High Limit circuit has tripped from the Slave pack.
DO NOT ENTER IN THE WATER. High Limit circuit has tripped
DO NOT ENTER IN THE WATER. High Limit circuit has tripped. (In a swim spa configuration, it means the error comes from the Master pack)
DO NOT ENTER IN THE WATER. Spa water temperature is higher than 44.5°C (112.5°F).
DO NOT ENTER IN THE WATER. Spa water temperature is to high from the slave pack
DO NOT ENTER IN THE WATER. Spa water temperature is to high. (In a swim spa configuration, it means the error comes from the Master pack)
Don't forget to clean your filter
Don't forget to rinse your filter
Don't forget to change the water
Your spa is due for a check-up
Done
Drain your spa and fill it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.
Duration
Economy mode
Economy schedule
Edit
Elevated internal temperature
Elevated internal temperature (In a swim spa configuration, it means the error comes from the Master pack)
Elevated internal temperature from the Slave pack
End
Energy Savings
Every day
Experiences
Favorites
Filtration
Filtration schedule
Filtration time
First use?
for
Friday
Gentle Movement
gentlemovement
Hardware and firmware versions
Hardware error was detected
Hardware error was detected (Relay stuck)
Hardware error was detected (Thermal fuse)
Hardware error was detected (Thermistance)
Heating suspended
Heating to
Her
her
HI
hi
HIGH DANGER, DO NOT USE SPA UNTIL ISSUE IS RESOLVED! A hardware error was detected from the Slave pack
HIGH DANGER, DO NOT USE SPA UNTIL ISSUE IS RESOLVED! A hardware error was detected. (In a swim spa configuration, it means the error comes from the Master pack)
A hardware error was detected from the Slave pack
A hardware error was detected. (In a swim spa configuration, it means the error comes from the Master pack)
High Limit circuit has tripped
Him
him
His ideal therapy settings
in.therm
in.touch
Incompatibility between the in.xm2™ and in.therm™
Incompatibility between the in.xm2™ and in.therm™ models
The input voltage is too low.
Input voltage issue
inXE
inXM
InXm2™ Fuse # 1 is blown
InXm2™ Fuse # 1 is blown.\\nFor North American in.xm2™: This fuse supplies the voltage to all LC connectors.\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT1 (Typically Pump #1) and LC connectors OUT6, OUT7 and OUT8.
InXm2™ Fuse # 2 is blown
InXm2™ Fuse # 2 is blown.\\nFor North American in.xm2™: This fuse supplies the voltage to the HC connectors of Pump #2 and Pump #3.\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT2 and LC connectors OUT4 and OUT5.
InXm2™ Fuse # 3 is blown
InXm2™ Fuse # 3 is blown.\\nFor North American in.xm2™: This fuse supplies the voltage to the HC connector of Pump #1.\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT3 and Heater.
inYT
Kids
kids
L120
Level 1: Spa water temperature is higher than 42°C (108°F). Typically due to very warm weather in combination with long filter cycles. At this stage, everything remains functional.\\n\Level 2: Spa water temperature is higher than 44.7°C (112.5°F). Typically due to very warm weather in combination with long filter cycles. At this stage, nothing works, except for Smart Winter Mode and the Light output
LI
Linked
LO
low
MAC Address
Maintenance
Make sure the pump associated to the heater (Pump #1 or Circulation Pump) is running; make sure it moves a sufficient amount of water flow (minimum of 18GPM); check and clean filters; make sure water valves are open; make sure there is no air lock condition (or that any foreign object obstructs the passage of water within the in.therm™). If all the above seems OK, reset the breaker. If the error returns within 15 minutes after the reset of the breaker, replace the in.therm™. Contact a service technician in your area.
ME
med
Mon-Fri
Monday
My Spas
Next action :
No
No Flow condition
No Flow condition (In a swim spa configuration, it means the error comes from the Master pack)
No Flow condition for more than 2 hours
No Flow condition for more than 2 hours (In a swim spa configuration, it means the error comes from the Master pack)
No Flow condition you want to usen for more than 2 hours from the Slave pack
No Flow condition from the Slave pack
No schedule (Add one)
No Spa found...
No water care selected
OF
off
Ok
Old in.touch found
Old in.touch update
ON
on
One of the 4 following circuit is defective or has returned a false value.\\n1. Regulation probe\\n2. Triac temperature probe\\n3. Triac overheat detection circuit\\n4. Kinetic heating detection circuit
One of the following circuit is defective or has returned a false value.\\n1. Regulation probe\\n2. Kinetic heating detection circuit
One of the temperature probes or the detection circuit is defective from Slave pack. DO NOT ENTER IN THE WATER since the actual temperature of the water is unknown.
One of the temperature probes or the detection circuit is defective. DO NOT ENTER IN THE WATER since the actual temperature of the water is unknown.
One of the temperature probes or the detection circuit is defective. DO NOT ENTER IN THE WATER since the actual temperature of the water is unknown. (In a swim spa configuration, it means the error comes from the Master pack)
One or many accessory/ies connected to fuse #1 is/are drawing too much current. The fuses are tested only during the learning/test mode.
One or many accessory/ies connected to fuse #2 is/are drawing too much current. The fuses are tested only during the learning/test mode
One or many accessory/ies connected to fuse #3 is/are drawing too much current. The fuses are tested only during the learning/test mode
Overdue by
Overdue by
P1
P2
P3
P4
P5
Please choose where to save current spa settings Experience
Please select your spa
Reduce temperature during week,
Reduce temperature while away from home
Relaxation
relaxation
Relaxation to suit her mood
Reminder
Reminder added
Remove from favorites
Remove your filter and let it soak in a filter cleaning solution. Warning: Please refer to the spa owner's manual for this procedure.
Remove your filter and rinse it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.
Replace the blown F1 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Replace the blown F2 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Replace the blown F3 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Required in
Required in
Reset the breaker. Make sure the pump associated to the heater (Pump #1 or Circulation Pump) is running; make sure it moves a sufficient amount of water flow (minimum of 18GPM); check and clean filters; make sure water valves are open; make sure there is no air lock condition (or that any foreign object obstructs the passage of water within the heater). If all the above seems OK, reset the breaker. If the error persists, contact your dealer.
rinse
Rinse delay
Rinse filter
Saturday
Save
Save Experience
Searching for Wi-Fi...
Set temperature
Set your router to access internet
Set your Water Care profile
Settings
Soak in soothing warm water
Sorry but you must be on the same network as the spa to be able to change Wi-Fi settings
Spa is not in your favorites. To add it, enter a name for it.
SPA MAINTENANCE
Spa water temperature is too high
Start
Strong massage for everybody
Sunday
Super Energy Savings
suspended
Tap here to select your water care
Temp. Unavailable
Temperature
Temperature probe or detection circuit is defective
Temperature Unit
The electronic controller has detected a stuck relay that has caused excessive spa water temperature. Nothing will work, except for the Light output
The electronic controller has detected the internal protective thermal fuse has blown. This is due to excessive internal temperature. Nothing will work, except for the Light output
The electronic controller has detected the on-board ambient temperature sensor is defective. The spa pack will operate normally except it will assume the worst case scenario for the ambient temperature. The Smart Winter Mode cycles will purge every 15 minutes.
The electronic controller is no longer safe to use, and must be replaced. Contact your dealer.
The High Limit circuit has tripped because the temperature at the High Limit probe has reached 50°C (122°F)
The High Limit circuit has tripped. Nothing will work, except for the Light output
The in.therm™ does not detect a water flow. When this condition occurs, the flow check is performed every 15 minutes.
Level 1: The in.xm2™'s internal temperature is higher than 90°C (194°F). Most likely due to the spa being unable to dissipate the heat it is generating. At this stage, only the Light output is disabled.\\n\\nLevel 2: The in.xm2™'s internal temperature is higher than 100°C (212°F). Most likely due to the spa being unable to dissipate the heat it is generating. At this stage, all the outputs are disabled.
The sound and feel of moving water
The spa pack does not detect a water flow in its heater since 2 hours or more. When this condition occurs, nothing work except for the Light output and the system come back to normal for 10 minutes every 2 hours.
The spa pack does not detect a water flow in its heater. When this condition occurs, the flow check is performed every 15 minutes.
The spa pack internal temperature is too high. Nothing will work, including Smart Winter Mode.
There is a CE in.therm™ connected to a UL in.xm2™, or vice-versa.
There is a current draw when no accessories are activated.
This error clears itself when the error condition is no longer present; remove spa cover and add cold water to spa if necessary. If the problem persists, contact your dealer
This error clears itself when the error condition is no longer present; remove spa cover and add cold water to spa if necessary. The spa filter duration or frequency may need to be shortened. If the problem persists, contact a service technician in your area.
This error clears itself when the error condition is no longer present. Open spa skirt and let system cool down. If the error persists, contact your dealer.
This error clears itself when the error condition is no longer present. Open spa skirt and let system cool down. If the problem persists, contact a service technician in your area.
This message clears itself when the conditions are no longer present; reset the breaker and if the error is still there, replace the in.therm™. Contact a service technician in your area.
This message clears itself when the conditions are no longer present; reset the breaker and if the error persists, contact your dealer.
Thursday
to
Tuesday
Typically due to very warm weather in combination with long filter cycles. At this stage, nothing works, except for Smart Winter Mode and the Light output.
Typically this error comes from the accessory connected in OUT8 (direct output, no relay). Disconnect the accessory connected in OUT8 (direct output, no relay) and start the learning mode again by a short press of any key on the keypad. Once the learning is finished, the accessory connected to OUT8 may be reconnected. If the error persists, replace in.xm2™. Contact a service technician in your area.
UL
Update failed
Update successful
Verify the connection between the 2 packs. Run a visual inspection of the cable and verify male connector pins to make sure they are not bent. If the error persists, contact your dealer.
Visible spas
Waiting for spa to connect...
Water Care
Wednesday
Weekend
Weekender
Wi-Fi Connection
Wi-Fi in range
will start at
With the help of a digital thermometer, measure the water temperature and make sure it is below 40°C (104°F). If not, add cold water to spa and let the heater cool down; reset spa pack using current breaker. At this point the error should have cleared, if not replace the in.therm™. If the system has resumed its normal operation, with the help of an ampere meter (clamp on), make sure the in.therm™ starts when there is a heat request and stops when the water temperature has reached the set point. If it heats all the time, replace the in.therm™. Contact a service technician in your area.
Yes
You currently don't have any spas configured. You need to add a spa.
You have maintenance coming up!
You're about to remove your last Filtration entry. Are you sure you want to delete it?
You're connected to
Your in.touch is currently running an old firmware. You need to update it to use it with the current application. Do you want to update it now?
Your maintenance is overdue!
Welcome to in.touch
Economy is active
Factory settings
Please select days, start time, and end time.
Please select days, start time and duration.
An error condition is present
Tap here to see the details
Error
Errors
Spa troubleshooting
What to do
Decription
The input voltage is to low.
Tap here to stop this experience
will stop at
Economy
Conserve during week, back to normal on weekend
Reduce temperature during week, back to normal on weekend
please select your mood
Please wait while schedules are uploaded to your spa
You're about to set a schedule without Filtration time involved. No Filtration will be done if you select this. Are you sure?
No Filtration
imgs/icons/img_InTouchLogo.png
imgs/HelpView_Adhoc.png
imgs/HelpView_Wifi.png
No network detected
We're sorry, but you are not connected to Wi-Fi. Please make sure your iPhone/iPod is connected Wi-Fi network and restart the software.
We're sorry, but you are not connected to a network. Please make sure your iPhone/iPod is connected to either a Wi-Fi or 3G network and restart the software.
We're sorry, but you are not connected to Wi-Fi. Please make sure your Android is connected Wi-Fi network and restart the software.
We're sorry, but you are not connected to a network. Please make sure your Android is connected to either a Wi-Fi or 3G network and restart the software.
Please wait while network is connecting...
Smart Winter Mode is active
Purge Period is
Wi-Fi encryption
Please enter Wi-Fi password
Confirmation
Please confirm Wi-Fi password
Confirmation error
Sorry, your Wi-Fi password confirmation is not matching. Please retry…
Lost connection
The current spa has been disconnected
Update in progress. (Can take up to 5 minutes)
Update in progress. (Can take up to 2 minutes)
Update in progress\r\n
in.touch update failed
Your in.touch has failed to update.
Your in.touch has failed to update2.
in.touch update succeeded
Your in.touch has been updated succesfully. Please allow a minute for the in.touch to reconnect.
Change Wi-Fi Settings
Your spa has now been changed to another Wi-Fi network. Please don't forget to change your iPod/iPhone to be on the same network.
Back to Main Menu
Are you sure you want to use
Sorry, your Wi-Fi password confirmation is not matching. Please retry...
No spa in your favorites
Wi-Fi error
Sorry, but to add a new spa you need to be connected to a Wi-Fi network.
Cannot add more schedule entries
Sorry, you have reached the maximum number of entries.
Invalid password
Sorry, a Wi-Fi password cannot be empty. Please try again.
Please enter the name you want to give this spa.
Service locator
Find a Gecko office, a manufacturer, a store/technician, a distributor or a technician near you
Unable to load maps, please make sure you're connected to the Internet.
Unable to find your location. Please ensure that location services are enabled on your device.
Directions
Call
Please zoom closer to see nearby stores
Manufacturer
Technician
Store/Tech
Distributor
Unable to locate
The pressure switch is closed.
The electronic controller has detected a closed pressure switch when the pump associated to the heater is not running. When this condition occurs, only the water heater is turned off. The other spa accessories are still running.
This error clears itself when the electronic controller has detected an opened pressure switch; reset the breaker and if the error persists, contact your dealer.
Time Standard
Currently in 24hr
Currently in am/pm
The signal level is excellent.
Signal strenght is really good, no adjustment are requiered.
The signal strenght is good enough. It is possible that by time to time you'll experience little drops of communication or delay mainly in rainning or snowing days. System should work properly in any other cases. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.
The signal strength is low but still duable. It is possible that you expericence lost of communication or delays. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.
The signal strength is too weak for in.touch to work properly. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.
Refreshing every 6 seconds
Too weak
Weak
Good
Very good
Excellent
in.touch system incompatible
Spa pack incompatible
The current library is not compatible with your spa. Please make sure your iDevice is connected to the Internet and restart the in.touch application.
Sorry, but your spa pack is incompatible with the in.touch. Please contact your dealer.
Upgrade done
The most recent library has been downloaded. You can now retry to configure your spa. Please ensure you set up your iDevice on the same network as your in.touch module.
Network
Signal quality
The in.touch can't function properly because the signal was lost. To increase the strength of the signal, we suggest that you add a Wi-Fi repeater or move the wireless router closer to your spa.
No signal
Wait for connection...
Experience saved
in progress
Loading in progress...
img_intouchlogo_
Device unable to place calls
Unable to start firware update. Please reset your device and retry.
Change ozonator
Change Vision cartridge
Standby Mode
All pumps off! Press Cancel to exit standby mode.
Choose number of days between ozonator's change
Choose number of days between cartridge's change
Your ozonator is due for a maintenance
Your Vision system is due for a maintenance
Showroom demo
Showroom demo code
Please enter your code
in.clear : Low Supply Error
Problem with power input.
Connect power cord to 240VAC source.
in.clear : Bromicharge Level too low
Bromicharge level too low.
Add Bromicharge to spa water.
in.clear : Bromicharge Level too high
Bromicharge level too high.
Add fresh water to the spa.
in.clear : No Flow condition
in.clear : Lost communication with in.clear
Lost communication with in.clear.
Verify cables.
ERROR! Bromicharge Level too low
ERROR! Bromicharge Level too high
Currently OFF
Currently ON
Don't see your spa? Your spa may not have been configured properly. Please follow the steps below:
Download the installation software from : www.soltalin.com
Open the program and follow the instructions
Go into iPhone/iPod settings
Select 'WiFi'
Select 'in.touch' network
Select your network
Come back to this app
Don't see your spa? Your spa may already be connected to you WiFi network. Please follow the steps below:
";

		#endregion

		#region english
		private string english = @"pub_worlden.png
Connected
Searching spas...
day(s)
from My Spas? You will no longer be able to access it unless you are on the same network.
. To be detected, your spa needs to be on the same network.
A reminder has been added to your calendar
A temperature of 46.4°C (115.5°F) or greater has been detected for more than 30 seconds while the current draw was greater than the current written in the software for the direct output, plus one ampere
About
About this spa
Add a new spa
Add cold water to spa and let heater cool down; reset spa pack using current breaker. If the problem persists, contact your dealer.
Add cold water to spa and let heater cool down. This should remove the temperature greater than 46.4°C (115.5°F) condition.\\r\\nDisconnect the device(s) from the OUT8 (direct output, no relay). This should remove the current draw greater than the current written in the software for the direct output plus one ampere condition.\\r\\nThen reset the spa pack by shutting the breaker off than on again.\\r\\nIf problem still persists, replace in.xm2™. If not, reconnect the device(s) in OUT8 and reset the pack again. If the error comes back, replace the in.therm™. Contact a service technician in your area.
Add Economy
Add Filtration
Add to My Spas
After several months of spa usage it is recommended that you contact your dealer to do a check-up on your spa
An error was detected during the learning mode
An error was detected during the learning mode.
Are you sure you want to delete the present schedule entry?
Are you sure you want to remove
Away from Home
Back
Basic filtration with no temperature change.
Beach Party
Beach Party
Beginner
Blower
Blower
Pump
Light
Bubbles and laughter
Cancel
Change spa's name
Change not allowed
Change the in.therm™ or the in.xm2™ for the appropriate version in the country of installation. Contact a service technician in your area.
Change Water
Change water
Change water delay
Check for upcoming Maintenance
Check input terminal connections to make sure they are correctly wired & tightened. Have a certified electrician verify the quality of the power lines.\\r\\nIn North America, you should have 240V between L1 & L2 and 120V between each line and neutral.\\r\\nIn Europe, you should have 230V between the line and neutral for single phase installation. For multi-phase installation, you should have 230V between each lines and the neutral and 400V between each line. If the problem persists, contact a service technician in your area.
Check-up
Check-up delay
Choose number of days between filter cleaning
Choose number of days between filter rinse
Choose number of days between spa check-up
Choose number of days between water change
Clean filter
Cleaning delay
Close
Communication error between the in.xm2™ and the in.therm™
Communication error between the master and slave packs
Communication problem exists between in.xm2™ and the in.therm™.
Communication problem exists between master and slave packs.
Conserve all week during peak hours.
Conserve during week back to normal on weekend.
Cooling to
Current network :
Currently in ºC
Currently in ºF
Day(s)
Delete
Delete schedule
Disconnect the low voltage remote heater cable and visually verify male connector pins to make sure they are not bent. Connect the low voltage remote heater cable again and pull a little on the cable to ensure the connector is properly locked in. Once the remote heater is detected the system will reset itself. If the above does not solve the problem, it is more likely coming from the in.therm™. Replace it first, the problem may also come from the in.xm2™. Contact a service technician in your area.
DO NOT ENTER THE WATER. A hardware error was detected.
DO NOT ENTER THE WATER. High Limit circuit has tripped from the slave pack.
DO NOT ENTER THE WATER. High Limit circuit has tripped.
DO NOT ENTER THE WATER. High Limit circuit has tripped. (In a swim spa configuration, it means the error comes from the master pack)
DO NOT ENTER THE WATER. Spa water temperature is higher than 44.5°C (112.5°F).
DO NOT ENTER THE WATER. Spa water temperature is too high from the slave pack.
DO NOT ENTER THE WATER. Spa water temperature is too high. (In a swim spa configuration, it means the error comes from the master pack)
Don't forget to clean your filter
Don't forget to rinse your filter
Don't forget to change the water
Your spa is due for a check-up
Done
Drain your spa and fill it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.
Duration
Economy mode
Economy schedule
Edit
Elevated internal temperature
Elevated internal temperature (In a swim spa configuration, it means the error comes from the master pack)
Elevated internal temperature from the slave pack
End
Energy Savings
Every day
Experiences
My Spas
Filtration
Filtration schedule
Filtration time
Spa configuration
for
Friday
Gentle Movement
Gentle Movement
Hardware and firmware versions
Hardware error was detected
Hardware error was detected (Relay stuck)
Hardware error was detected (Thermal fuse)
Hardware error was detected (Thermistance)
Heating suspended
Heating to
Her
Her
High
High
HIGH DANGER. DO NOT USE SPA UNTIL ISSUE IS RESOLVED! A hardware error was detected from the slave pack.
HIGH DANGER. DO NOT USE SPA UNTIL ISSUE IS RESOLVED! A hardware error was detected. (In a swim spa configuration, it means the error comes from the master pack)
A hardware error was detected from the slave pack.
A hardware error was detected. (In a swim spa configuration, it means the error comes from the master pack)
High Limit circuit has tripped
Him
Him
His ideal therapy settings
in.therm
in.touch
Incompatibility between the in.xm2™ and in.therm™
Incompatibility between the in.xm2™ and in.therm™ models
The input voltage is too low.
The input voltage issue
in.xe
in.xm
InXm2™ Fuse # 1 is blown
InXm2™ Fuse # 1 is blown.\\r\\nFor North American in.xm2™: This fuse supplies the voltage to all LC connectors.\\r\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT1 (Typically Pump #1) and LC connectors OUT6, OUT7 and OUT8.
InXm2™ Fuse # 2 is blown
InXm2™ Fuse # 2 is blown.\\r\\nFor North American in.xm2™: This fuse supplies the voltage to the HC connectors of Pump #2 and Pump #3.\\r\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT2 and LC connectors OUT4 and OUT5.
InXm2™ Fuse # 3 is blown
InXm2™ Fuse # 3 is blown.\\r\\nFor North American in.xm2™: This fuse supplies the voltage to the HC connector of Pump #1.\\r\\nFor European in.xm2™: This fuse supplies the voltage to HC connector OUT3 and Heater.
in.yt
Kids
Kids
Light 2
Level 1: Spa water temperature is higher than 42°C (108°F). Typically due to very warm weather in combination with long filter cycles. At this stage, everything remains functional.\\r\\nLevel 2: Spa water temperature is higher than 44.7°C (112.5°F). Typically due to very warm weather in combination with long filter cycles. At this stage, nothing works, except for Smart Winter Mode and the light output.
Light
Linked
Low
Low
MAC Address
Maintenance
Make sure the pump associated to the heater (Pump #1 or Circulation Pump) is running; make sure it moves a sufficient amount of water flow (minimum of 18GPM); check and clean filters; make sure water valves are opened; make sure there is no air lock condition (and that no foreign object obstructs the passage of water within the in.therm™). If all of the above seems OK, reset the breaker. If the error returns within 15 minutes after the reset of the breaker, replace the in.therm™. Contact a service technician in your area.
Medium
Medium
Mon-Fri
Monday
My Spas
Next action :
No
No Flow condition
No Flow condition (In a swim spa configuration, it means the error comes from the master pack)
No Flow condition for more than 2 hours
No Flow condition for more than 2 hours. (In a swim spa configuration, it means the error comes from the master pack)
No Flow condition for more than 2 hours from the slave pack.
No Flow condition from the slave pack
No schedule (Add one)
No Spa found...
No water care selected
Off
Off
Ok
Old in.touch found
Old in.touch update
On
On
One of the 4 following circuits is defective or has returned a false value.\\r\\n1. Regulation probe\\r\\n2. Triac temperature probe\\r\\n3. Triac overheat detection circuit\\r\\n4. Kinetic heating detection circuit.
One of the following circuits is defective or has returned a false value.\\r\\n1. Regulation probe\\r\\n2. Kinetic heating detection circuit.
One of the temperature probes or the detection circuit is defective from slave pack. DO NOT ENTER THE WATER since the actual temperature of the water is unknown.
One of the temperature probes or the detection circuit is defective. DO NOT ENTER THE WATER since the actual temperature of the water is unknown.
One of the temperature probes or the detection circuit is defective. DO NOT ENTER THE WATER since the actual temperature of the water is unknown. (In a swim spa configuration, it means the error comes from master pack)
One or many accessory/ies connected to fuse #1 is/are drawing too much current. The fuses are tested only during the learning/test mode.
One or many accessory/ies connected to fuse #2 is/are drawing too much current. The fuses are tested only during the learning/test mode.
One or many accessory/ies connected to fuse #3 is/are drawing too much current. The fuses are tested only during the learning/test mode.
Overdue by
Overdue by
Pump 1
Pump 2
Pump 3
Pump 4
Pump 5
Please choose where to save current spa settings Experience
Please select your spa
Conserver
Reduce temperature while away from home.
Relaxation
Relaxation
Relaxation to suit her mood
Reminder
Reminder added
Remove from My Spas
Remove your filter and let it soak in a filter cleaning solution. Warning: Please refer to the spa owner's manual for this procedure.
Remove your filter and rinse it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.
Replace the blown F1 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected to it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Replace the blown F2 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected to it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Replace the blown F3 fuse with an identically rated replacement (Refer to sticker inside access panel for proper fuse rating.). If new fuse blows, disconnect all the accessories connected to it. Replace fuse and reconnect all components, one at a time, until fuse blows. Replace component that caused fuse to blow. Contact a service technician in your area.
Required in
Required in
Reset the breaker. Make sure the pump associated with the heater (Pump #1 or Circulation Pump) is running; make sure it moves a sufficient amount of water flow (minimum of 18GPM); check and clean filters; make sure water valves are opened; make sure there is no air lock condition (and that no foreign object obstructs the passage of water within the heater). If all of the above seems OK, reset the breaker. If the error persists, contact your dealer.
rinse
Rinse delay
Rinse filter
Saturday
Save
Save Experience
Searching for Wi-Fi...
Set temperature
Set your router to access internet
Set your Water Care profile
Settings
Soak in soothing warm water
Sorry but you must be on the same network as the spa to be able to change Wi-Fi settings
What name should be given to it?
SPA MAINTENANCE
Spa water temperature is too high
Start
Strong massage for everybody
Sunday
Super Energy Savings
suspended
Tap here to select your water care
Temp. Unavailable
Temperature
Temperature probe or detection circuit is defective
Temperature Unit
The electronic controller has detected a stuck relay that has caused excessive spa water temperature. Nothing will work, except for the light output.
The electronic controller has detected the internal protective thermal fuse has blown. This is due to excessive internal temperature. Nothing will work, except for the light output.
The electronic controller has detected the on-board ambient temperature sensor is defective. The spa pack will operate normally except it will assume the worst case scenario for the ambient temperature. The Smart Winter Mode cycles will purge every 15 minutes.
The electronic controller is no longer safe to use, and must be replaced. Contact your dealer.
The High Limit circuit has tripped because the temperature at the High Limit probe has reached 50°C (122°F).
The High Limit circuit has tripped. Nothing will work, except for the light output.
The in.therm™ does not detect a water flow. When this condition occurs, the flow check is performed every 15 minutes.
Level 1: The in.xm2™'s internal temperature is higher than 90°C (194°F). Most likely due to the spa being unable to dissipate the heat it is generating. At this stage, only the light output is disabled.\\r\\nLevel 2: The in.xm2™'s internal temperature is higher than 100°C (212°F). Most likely due to the spa being unable to dissipate the heat it is generating. At this stage, all the outputs are disabled.
The sound and feel of moving water
The spa pack has not detected a water flow in its heater for 2 hours or more. When this condition occurs, nothing works except for the light output and the system comes back to normal for 10 minutes every 2 hours.
The spa pack does not detect water flow in its heater. When this condition occurs, the flow check is performed every 15 minutes.
The spa pack internal temperature is too high. Nothing will work, including Smart Winter Mode.
There is a CE in.therm™ connected to a UL in.xm2™, or vice-versa.
There is a current draw when no accessories are activated.
This error clears itself when the error condition is no longer present; remove spa cover and add cold water to spa if necessary. If the problem persists, contact your dealer.
This error clears itself when the error condition is no longer present; remove spa cover and add cold water to spa if necessary. The spa filter duration or frequency may need to be shortened. If the problem persists, contact a service technician in your area.
This error clears itself when the error condition is no longer present. Open spa skirt and let system cool down. If the error persists, contact your dealer.
This error clears itself when the error condition is no longer present. Open spa skirt and let system cool down. If the problem persists, contact a service technician in your area.
This message clears itself when the conditions are no longer present; reset the breaker and if the error is still there, replace the in.therm™. Contact a service technician in your area.
This message clears itself when the conditions are no longer present; reset the breaker and if the error persists, contact your dealer.
Thursday
to
Tuesday
Typically due to very warm weather in combination with long filter cycles. At this stage, nothing works, except for Smart Winter Mode and the light output.
Typically this error comes from the accessory connected in OUT8 (direct output, no relay). Disconnect the accessory connected in OUT8 (direct output, no relay) and start the learning mode again by a short press of any key on the keypad. Once the learning is finished, the accessory connected to OUT8 may be reconnected. If the error persists, replace in.xm2™. Contact a service technician in your area.
UL
Update failed
Update successful
Verify the connection between the 2 packs. Run a visual inspection of the cable and verify male connector pins to make sure they are not bent. If the error persists, contact your dealer.
Visible spas
Waiting for spa to connect...
Water Care
Wednesday
Weekend
Weekender
Wi-Fi Connection
Wi-Fi in range
will start at
With the help of a digital thermometer, measure the water temperature and make sure it is below 40°C (104°F). If not, add cold water to spa and let the heater cool down; reset spa pack using current breaker. At this point the error should have cleared, if not, replace the in.therm™. If the system has resumed its normal operation, with the help of an ampere meter (clamp on), make sure the in.therm™ starts when there is a heat request and stops when the water temperature has reached the set point. If it heats all the time, replace the in.therm™. Contact a service technician in your area.
Yes
You currently don't have any spas configured. You need to add a spa.
You have maintenance coming up!
You're about to remove your last Filtration entry. Are you sure you want to delete it?
You're connected to
Your in.touch is currently running an old firmware. You need to update it to use it with the current application. Do you want to update it now?
Your maintenance is due!
Welcome to in.touch
Economy is active
Factory settings
Please select days, start time and end time.
Please select days, start time and duration.
An error condition is present
Tap here to see the details
Error
Errors
Spa troubleshooting
What to do
Description
The input voltage is too low.
Tap here to stop this experience
will stop at
Economy
Conserve during week, back to normal on weekend.
Reduce temperature during week, back to normal on weekend.
Please select your mood
Please wait while schedules are uploaded to your spa
You're about to set a schedule without Filtration time involved. No Filtration will be done if you select this. Are you sure?
No Filtration
imgs/icons/img_InTouchLogo.png
imgs/HelpView_Adhoc.png
imgs/HelpView_Wifi.png
No network detected
We're sorry, but you are not connected to Wi-Fi. Please make sure your iPhone/iPod/iPad is connected to a Wi-Fi network and restart the software.
We're sorry, but you are not connected to a network. Please make sure your iPhone/iPod/iPad is connected to either a Wi-Fi or 3G network and restart the software.
We're sorry, but you are not connected to Wi-Fi. Please make sure your Android is connected to a Wi-Fi network and restart the software.
We're sorry, but you are not connected to a network. Please make sure your Android is connected to either a Wi-Fi or 3G network and restart the software.
Please wait while network is connecting…
Smart Winter Mode is active
Purge Period is
Wi-Fi encryption
Please enter Wi-Fi password
Confirmation
Please confirm Wi-Fi password
Confirmation error
Sorry, your Wi-Fi password confirmation is not matching. Please retry…
Lost connection
The current spa has been disconnected
Update in progress. \\r\\n (Can take up to 5 minutes)
Update in progress. \\r\\n (Can take up to 2 minutes)
Update in progress\\r\\n
in.touch update failed
Your in.touch has failed to update. It might be back in ad hoc mode. Please refer to Troubleshooting section of the TechBook to bring the connection back. (www.spavendor.example)
Your in.touch has failed to update. It might be back in ad hoc mode.
in.touch update succeeded
Your in.touch has been updated succesfully. Please allow a minute for the in.touch to reconnect.
Change Wi-Fi Settings
Your spa has now been changed to another Wi-Fi network. Please don't forget to change your iPod/iPhone to be on the same network.
Back to Main Menu
Are you sure you want to use
Sorry, your Wi-Fi password confirmation is not matching. Please retry...
No spa in My Spas
Wi-Fi error
Sorry, but to add a new spa you need to be connected to a Wi-Fi network.
Cannot add more schedule entries
Sorry, you have reached the maximum number of entries.
Invalid password
Sorry, a Wi-Fi password cannot be empty. Please try again.
Please enter the name you want to give this spa.
Service locator
Find services near you
Unable to load maps, please make sure you're connected to the Internet.
Unable to find your location. Please ensure that location services are enabled on your device.
Directions
Call
Please zoom closer to see nearby stores
Manufacturer
Technician
Store/Tech
Distributor
Unable to locate
The pressure switch is closed.
The electronic controller has detected a closed pressure switch when the pump associated to the heater is not running. When this condition occurs, only the water heater is turned off. The other spa accessories are still running.
This error clears itself when the electronic controller has detected an opened pressure switch; reset the breaker and if the error persists, contact your dealer.
Time Standard
Currently in 24hr
Currently in am/pm
You have an excellent signal reception.
You have a good signal reception. No change to your setup is necessary.
You have an acceptable signal reception. Communication losses or delays may occur, especially during storms. To increase the strength of the signal, we suggest that you add a Wi-Fi repeater or move the wireless router closer to the spa.
You have a weak signal reception but the system is functional. Temporary communication losses or delays may occur. To increase the strength of the signal, we suggest that you add a Wi-Fi repeater or move the wireless router closer to the spa.
The in.touch can’t function properly because the signal reception is too weak. To increase the strength of the signal, we suggest that you add a Wi-Fi repeater or move the wireless router closer to your spa.
Refreshing every 6 seconds
Very weak signal
Weak signal
Average signal
Good signal
Excellent signal
in.touch system incompatible
Incompatible Pack
The current library is not compatible with your spa. Please make sure your device is connected to the Internet and restart the in.touch application.
Your pack seems to be incompatible with the in.touch system. Please contact your dealer.
Upgrade done
The most recent library has been downloaded. You can now retry to configure your spa. Please ensure you set up your iDevice on the same network as your in.touch module.
Network
Signal quality
The in.touch can't function properly because the signal was lost. To increase the strength of the signal, we suggest that you add a Wi-Fi repeater or move the wireless router closer to your spa.
No signal
Wait for connection
Experience saved
in progress
Loading in progress...
img_intouchlogo_en
Device unable to place calls
Unable to start firmware update. Please reset your device and retry.
Change ozonator
Change Vision cartridge
Standby Mode
All pumps off! Press Cancel to exit standby mode.
Choose number of days between ozonator's change
Choose number of days between cartridge's change
Your ozonator is due for a maintenance
Your Vision system is due for a maintenance
Showroom demo
Showroom demo code
Please enter your code
in.clear : Problem with power input
Problem with power input.
Connect power cord to 240VAC source.
in.clear : Bromicharge Level too low
Bromicharge level too low.
Add Bromicharge to spa water.
in.clear : Bromicharge Level too high
Bromicharge level too high.
Add fresh water to the spa.
in.clear : No Flow condition
in.clear : Lost communication with in.clear
Lost communication with in.clear.
Verify cable connections.
ERROR! Bromicharge Level too low
ERROR! Bromicharge Level too high
Currently OFF
Currently ON
Don't see your spa? Your spa may not have been configured properly. Please follow the steps below:
Download the installation software from : www.spavendor.example
Open the program and follow the instructions
Go into iPhone/iPod settings
Select 'WiFi'
Select 'in.touch' network
Select your network
Come back to this app
Don't see your spa? Your spa may already be connected to you WiFi network. Please follow the steps below:
";

		#endregion

		#region french
		private string french = @"pub_worldfr.png
Connecté
Recherche de spas...
jour(s)
de Mes Spas? Vous ne pourrez plus lui accéder sans être sur le même réseau.
. Pour être détecté un spa doit être connecté au même réseau.
Un rappel a été ajouté à votre calendrier
Une température de 46.4°C (115.5°F) ou plus grande a été décelée pour plus de 30 secondes alors que la demande de courant était plus grande que le courant recommandé par le logiciel pour une sortie directe plus un ampère.
À propos
À propos du spa
Configurer un nouveau spa
Ajoutez de l'eau froide dans le spa et laissez l'eau se refroidir; Réinitialisez le disjoncteur du pack. Si le problème persiste, contactez votre marchand.
Ajoutez de l'eau froide au spa et laissez refroidir le chauffe-eau. Ceci devrait abaisser la température de l'eau en dessous de 46.4°C (115.5°F).\\r\\n Déconnectez les appareils de OUT8 (sortie directe, pas de relais). Ceci devrait rétablir la demande de courant au niveau demandé par le logiciel pour une sortie directe plus un ampère. \\r\\n Réinitialisez alors le pack en fermant et réouvrant à nouveau le disjoncteur.\\nSi le problème persiste encore, remplacez le in.xm2™. Dans le cas contraire, reconnectez les appareils dans le OUT8 et réinitialisez à nouveau le pack. Si l'erreur revient, remplacer le in.therm™. Contactez un technicien de service de votre région.
Ajouter Économie
Ajouter Filtration
Ajoutez à Mes Spas
Après plusieurs mois d'utilisation, il est recommandé de contacter votre concessionnaire afin de procéder à une vérification complète de votre spa.
Une erreur a été détectée durant le mode apprentissage
Une erreur a été détectée durant le mode apprentissage (learning)
Êtes-vous certain de vouloir effacer l'entrée suivante?
Êtes-vous certain de vouloir retirer
Absent
Retour
Cycles de filtration de base sans changement de température.
Fête à la plage
Fête à la plage
Débutant
Soufflerie
Soufflerie
Pompe
Lumière
Des bulles et des rires
Annuler
Changez le nom du spa
Changement non permis
Changez le in.therm™ ou le in.xm2™ pour la version appropriée du pays d'installation. Contactez un technicien de service de votre région.
Changer l'eau
Changer l'eau
Délai de changement
Vérifiez les prochains entretiens
Vérifiez les connexions d'entrée du bornier pour vous assurer qu'elles sont correctement branchées et serrées. Un électricien certifié devra vérifier la qualité des lignes d'alimentation.\\r\\nEn Amérique du Nord, vous devriez avoir 240V entre L1 & L2 et 120V entre chaque ligne et le neutre.\\r\\nEn Europe, vous devriez avoir 230V entre la ligne et le neutre pour une installation de phase simple. Pour l'installation multi-phases, vous devriez avoir 230V entre chaque ligne et le neutre et 400V entre chaque ligne. Si le problème persiste, contactez un technicien de service de votre région.
Vérification complète
Délai de la vérification
Sélectionnez le nombre de jours entre les netoyages de votre filtre.
Sélectionnez le nombre de jours entre les rinçages de votre filtre.
Sélectionnez le nombre de jours entre les vérifications complètes.
Sélectionnez le nombre de jours entre les changements de l'eau.
Nettoyer le filtre
Délai de nettoyage
Fermer
Erreur de communication entre le in.xm2™ et le in.therm™
Erreur de communication entre le pack «maître» et le pack «esclave».
Il y a un problème de communication entre le in.xm2™ et le in.therm™.
Erreur de communication entre le pack «maître» et le pack «esclave».
Réduit la consommation durant toute la semaine dans les heures de pointe.
Économie d'énergie la semaine, retour en mode normal la fin de semaine.
Refroidis. à
Du réseau :
Actuellement en °C
Actuellement en °F
Jour(s)
Effacer
Effacer l'entrée
Déconnectez le câble bas voltage du chauffe-eau externe et effectuer une vérification visuelle des pins du connecteur mâle pour vous assurer qu'elles ne sont pas pliées. Reconnectez le câble bas voltage du chauffe-eau externe et tirez un peu sur le câble pour vous assurer que le connecteur est verrouillé correctement. Lorsque le chauffe-eau externe est détecté, le système se reinitialisera. Si la procédure ci-dessus ne résout pas le problème, il est très probable que le problème provient du in.therm™ alors remplacez-le en premier mais le problème peut aussi provenir du in.xm2™. Contactez un technicien de service de votre région.
NE PAS ENTRER DANS L'EAU DU SPA. Une erreur d'équipement a été décelée.
NE PAS ENTRER DANS L'EAU DU SPA. L'interrupteur dans le circuit associé au contrôle de la température maximale de l'eau au niveau du pack «esclave» est levé.
NE PAS ENTRER DANS L'EAU DU SPA. L'interrupteur dans le circuit associé au contrôle de la température maximale de l'eau est levé.
NE PAS ENTRER DANS L'EAU DU SPA. L'interrupteur dans le circuit associé au contrôle de la température maximale de l'eau est levé. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
NE PAS ENTRER DANS L'EAU DU SPA. La température de l'eau du spa est plus élevée que 44.5°C (112.5°F).
NE PAS ENTRER DANS L'EAU DU SPA. La température de l'eau du spa mesurée au niveau du pack «esclave» est trop élevée.
NE PAS ENTRER DANS L'EAU DU SPA. La température de l'eau du spa est trop élevée. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
N'oubliez pas de nettoyer votre filtre
N'oubliez pas de rincer votre filtre
N'oubliez pas de changer l'eau
Votre spa nécessite une vérification complète
Fait
Videz votre spa et remplissez-le d'eau fraîche. Attention: Référez-vous à votre manuel de l'utilisateur pour cette procédure.
Durée
Économie
Horaire mode économie
Modifier
Température interne élevée
Température interne élevée. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
Le pack «esclave» indique que la température interne est élevée.
Fin
Économie d'énergie
Tous les jours
Expériences
Mes Spas
Filtration
Horaire des filtrations
Filtration
Configuration de spa
pour
vendredi
Mouvements doux
Mouvements doux
Révisions logicielles et matérielles
Une erreur d'équipement a été détectée.
Erreur de matériel détectée (relais bloqué)
Erreur de matériel détectée (fusible thermique)
Erreur de matériel détectée (thermistance)
Chauf. suspendu
Chauf. à
Elle
Elle
Haute
Haute
DANGER, NE PAS UTILISER LE SPA AVANT QUE LE PROBLÈME NE SOIT RÉSOLU. Un problème de matériel a été détecté au niveau du pack «esclave».
DANGER, NE PAS UTILISER LE SPA AVANT QUE LE PROBLÈME SOIT RÉSOLU. Un problème matériel a été détecté. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
Un problème de matériel a été détecté au niveau du pack «esclave».
Un problème matériel a été détecté. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
L'interrupteur de température maximale est levé
Lui
Lui
La thérapie idéale pour lui
in.therm
in.touch
Incompatibilité entre le in.xm2™ et le in.therm™.
Incompatibilité entre les modèles in.xm2™ et in.therm™.
Le voltage d'entrée est trop bas.
Problème de voltage d'entrée
in.xe
in.xm
Le fusible # 1 du inXm2™est grillé
Le fusible # 1 du InXm2™ est grillé.\\r\\n In.xm2™ pour l'Amérique du Nord: Ce fusible fournit le voltage à tous les connecteurs LC.\\r\\n In.xm2™ pour l'Europe: Ce fusible fournit le voltage au connecteur HC OUT1 (Généralement la pompe 1) et aux connecteurs LC OUT6, OUT7 et OUT8.
Le fusible # 2 du InXm2™ est grillé.
Le fusible # 2 est grillé.\\r\\nin.xm2™ pour l'Amérique du Nord: Ce fusible fournit le voltage aux connecteurs HC de la pompe #2 et de la pompe #3.\\r\\nin.xm2™ pour l'Europe: Ce fusible fournit le voltage au connecteur HC OUT2 et aux connecteurs LC OUT4 and OUT5.
Le fusible # 3 du InXm2™ est grillé.
InXm2™ Fusible # 3 est grillé.\\r\\nin.xm2™ pour l'Amérique du Nord: Ce fusible fournit le voltage au connecteur HC de la pompe #1.\\r\\nin.xm2™ pour l'Europe: Ce fusible fournit le voltage au connecteur HC OUT3 et au chauffe-eau.
in.yt
Enfants
Enfants
Lumière 2
Niveau 1: La température de l'eau du spa est plus élevée que 42°C (108°F). Cela est générallement causé par une météo ayant des températures élevées et de longs cycles de filtration. A ce stade, le système demeure fonctionnel.\\r\\nNiveau 2: La température de l'eau du spa est plus élevé que 44.7°C (112.5°F). Cela est générallement causé par une météo ayant des températures élevées et de longs cycles de filtration. A ce stade, le système n'est plus fonctionnel excepté la sortie pour les lumières et le mode «Smart Winter».
Lumière
Connecté
Basse
Basse
Adresse MAC
Entretiens
Assurez-vous que la pompe associée au chauffe-eau (pompe #1 ou pompe de circulation) est en marche; assurez-vous qu'elle déplace un courant d'eau suffisant (minimum de 18GPM); vérifiez et nettoyez les filtres ; assurez-vous que les valves pour l'eau sont ouvertes; assurez-vous qu'il n'y a pas de poche d'air (ou de corps étranger qui obstrue le passage de l'eau à l'intérieur du in.therm™). Si tous les items ci-dessus sont corrects, réactivez le disjoncteur. Si la condition d'errreur revient en dedans de 15 minutes après la réactivation du disjoncteur, remplacer le in.therm™. Contactez un technicien de service de votre région.
Medium
Medium
lun-ven
lundi
Mes Spas
Prochain entretien:
Non
Pas de circulation d'eau
Il n'y a plus de circulation d'eau (Dans la configuration d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
Plus de circulation depuis plus de 2 heures
Il n'y a plus de circulation d'eau depuis 2 heures. (S'il s'agit d'un spa de nage, l'erreur se situe au niveau du pack «maître».)
Le pack «esclave» indique qu'il n'y a plus de circulation d'eau depuis plus de 2 heures.
Il n'y a plus de circulation d'eau au niveau du pack «esclave».
Aucune entrée (Ajouter)
Aucun Spa trouvé...
Aucun mode de traitement de l'eau sélectionné
Fermée
Fermée
Ok
Une ancienne version du logiciel a été détectée sur votre in.touch
Mise à jour de l'ancienne version du logiciel in.touch
Ouverte
Ouverte
Un des 4 circuits suivants est défectueux ou a donné des valeurs erronées.\\r\\n1. Sonde de régulation\\r\\n2. Sonde Triac de température\\r\\n3. Circuit Triac de détection de surchauffe.\\r\\n4. Circuit Kinetic de détection de chauffage.
Un des systèmes suivants est défectueux ou a retourné la valeur «faux».\\r\\n1. La sonde de régulation\\r\\n2. Le circuit de protection Kinetic heating.
Une des sondes de température ou le système de détection du spa pack «esclave» est défectueux. NE PAS ENTRER DANS L'EAU DU SPA puisque la température actuel de l'eau du spa n'est pas mesurée.
Une des sondes de température ou le système de détection est défectueux. NE PAS ENTRER DANS L'EAU DU SPA puisque la température actuel de l'eau du spa n'est pas mesurée.
Une des sondes de température ou le système de détection est défectueux. NE PAS ENTRER DANS L'EAU DU SPA puisque la température actuel de l'eau du spa n'est pas mesurée.
Un ou plusieurs accessoires connectés au fusible # 1 consomme (ent) trop de courant. Les fusibles sont testés seulement durant le mode apprentissage/test.
Un ou plusieurs accessoires connectés au fusible #2 consomme (ent) trop de courant. Les fusibles sont testés seulement durant le mode apprentissage/test.
Un ou plusieurs accessoires connectés au fusible #3 consomme (ent) trop de courant. Les fusibles sont testés seulement durant le mode apprentissage/test.
Dépassé de
Dépassé de
Pompe 1
Pompe 2
Pompe 3
Pompe 4
Pompe 5
S.V.P. sélectionnez le titre de sauvegarde de l'état actuel du SPA
Sélectionnez votre spa
Réduit la température pendant la semaine.
Réduit la température pendant que vous n'êtes pas chez vous.
Relaxation
Relaxation
La relaxation convenue pour elle
Rappel
Rappel ajouté
Retirer de Mes Spas
Retirez votre filtre et laissez-le tremper dans une solution nettoyante pour filtres. Attention: Référez-vous à votre manuel de l'utilisateur pour cette procédure.
Retirez votre filtre et arrosez-le à l'aide d'un boyau et d'eau fraiche. Attention: Référez-vous à votre manuel de l'utilisateur pour cette procédure.
Remplacez le fusible F1 grillé par un fusible identique. (Référez-vous à l'autocollant situé à l'intérieur du panneau d'accès pour connaître le calibre approprié du fusible). Si le nouveau fusible grille, déconnectez tous les accessoires qui y sont connectés. Remplacer le fusible et reconnectez tous les accessoires, un à la fois, jusqu'à ce que le fusible grille. Remplacer l'accessoire qui fait griller le fusible. Contactez un technicien de service de votre région.
Remplacez le fusible F2 grillé par un fusible identique. (Référez-vous à l'autocollant situé à l'intérieur du panneau d'accès pour connaître le calibre approprié du fusible). Si le nouveau fusible grille, déconnectez tous les accessoires qui y sont connectés. Remplacer le fusible et reconnectez tous les accessoires, un à la fois, jusqu'à ce que le fusible grille. Remplacer l'accessoire qui fait griller le fusible. Contactez un technicien de service de votre région.
Remplacez le fusible F3 grillé par un fusible identique. (Référez-vous à l'autocollant situé à l'intérieur du panneau d'accès pour connaître le calibre approprié du fusible). Si le nouveau fusible grille, déconnectez tous les accessoires qui y sont connectés. Remplacer le fusible et reconnectez tous les accessoires, un à la fois, jusqu'à ce que le fusible grille. Remplacer l'accessoire qui fait griller le fusible. Contactez un technicien de service de votre région.
Nécessaire dans
Nécessaire dans
Réinitialiser le disjoncteur. Assurez-vous que la pompe associée au chauffe-eau (la pompe #1 ou la pompe de circulation) soit fonctionnelle. Assurez-vous que le débit d'eau soit suffisamment grand (minimum de 18GPM). Vérifiez et nettoyez les filtres. Assurez-vous que les valves d'eau soient ouvertes. Assurez-vous qu' il n'y ait pas de poche d'air ou n'importe quel objet bloquant le passage de l'eau dans le chauffe-eau. Si aucune de ces problématiques n'a été découverte, réinitialiser le disjoncteur. Si le problème persiste, contactez votre marchand.
rinser
Délai de rinçage
Rinser le filtre
samedi
Sauvegarder
Sauvegarder
Recherche de Wi-Fi...
Temp. souhaitée
Config. pour accéder à Internet
Configurez votre profil
Configurations
Eau chaude et apaisante
Désolé vous devez être connecté au même réseau local afin de pouvoir changer le réseau du in.touch.
Quel nom souhaitez-vous lui attribuer?
Entretiens
La température de l'eau du spa est trop élevée.
Départ
Massage robuste pour tous
dimanche
Super économies
suspendu
Cliquez ici pour sélectionner un mode de traitement de l'eau
Temp. Non-disponible
Température
Sondes de temp. ou système de détection défectueux.
Unité de température
Le contrôleur électronique a détecté qu'il y avait un relais bloqué, ce qui a engendré une augmentation excessive de la température de l'eau du spa. Le spa ne sera plus fonctionnel excepté la sortie pour les lumières.
Le contrôleur électronique a détecté qu'il y avait un fusible de protection thermique qui a grillé puisque la température interne était trop grande. Le spa ne sera plus fonctionnel excepté la sortie pour les lumières.
Le contrôleur électronique a détecté que le capteur de température ambiante est défectueux. Le pack va fonctionner normallement, cependant il va assumer le pire scénario au niveau de la température ambiante. Les cycles du mode «Smart Winter» vont purger l'eau aux 15 minutes.
Le contrôleur électronique n'est plus sécuritaire et doit être changé. Contactez votre marchand.
L'interrupteur dans le circuit associé au contrôle de la température maximale de l'eau est levé parce que la température de l'eau du capteur de température maximale a atteint 50°C (122°F).
L'interrupteur dans le circuit associé au contrôle de la température maximale de l'eau est levé. Le spa ne sera plus fonctionnel excepté la sortie pour les lumières.
Le in.therm™ ne détecte pas de circulation d'eau. Lorsque cette condition est présente, la vérification de la circulation d'eau s'effectue à toutes les 15 minutes.
Niveau 1: La température interne du in.xm2™est plus élevée que 90°C (194°F). Principalement causé par le fait que le spa est incapable de dissiper la chaleur qu'il génère. À ce stade, seulement la sortie des lumières est désactivée.\\r\\nNiveau 2: La température interne du in.xm2™est plus élevée que 100°C (212°F). Principalement causé par le fait que le spa est incapable de dissiper la chaleur qu'il génère. A ce stade, toutes les sorties sont désactivées.
L'effet apaisant de l'eau
Le pack du spa ne détecte plus de circulation d'eau dans le chauffe-eau depuis plus de 2 heures. Quand cette condition est rencontrée, le spa n'est plus fonctionnel excepté la sortie pour les lumières et le spa revient à la normal pendant 10 minutes à chaque 2 heures.
Le pack ne détecte pas de circulation d'eau dans son chauffe-eau. Lorsque cette condition est rencontrée, une vérification de la circulation d'eau est effectuée à tous les 15 minutes.
La température interne du pack est trop élevée. Le spa ne sera plus fonctionnel, même le mode «Smart Winter».
Il y a un in.therm™ CE connecté à un in.xm2™ UL, ou vice-versa.
Il y a une consommation de courant quand aucun accessoire n'est activé.
Cette erreur disparaît lorsque la condition n'est plus rencontrée; Enlevez le couvert du spa et ajoutez de l'eau froide si nécessaire. Si le problème persiste, contactez votre marchand.
Ce message d'erreur disparaît lorsque la condition d'erreur n'est plus présente; enlevez le couvercle du spa et ajoutez de l'eau froide au spa si nécessaire. La durée ou la fréquence du cycle de filtration devront peut-être être raccourcies. Si le problème persiste, contactez un technicien de service de votre région.
Cette erreur disparaît lorsque la condition n'est plus rencontrée; Enlevez la jupe du spa et laissez le système se refroidir. Si le problème persiste, contactez votre marchand.
Le message d'erreur disparaît par lui-même lorsque la condition d'erreur n'est plus présente. Enlevez la jupe du spa et laissez refroidir le système. Si le problème persiste, contactez un technicien de service de votre région.
Ce message disparaît lorsque les conditions ne sont plus présentes; réinitialisez le disjoncteur et si le message d'erreur est encore là, remplacez le in.therm™. Contactez un technicien de service de votre région.
Cette erreur disparaît lorsque la condition n'est plus rencontrée; Réinitialisez le disjoncteur du pack. Si le problème persiste, contactez votre marchand.
jeudi
à
mardi
Généralement causé par une température très élevée et de longs cycles de filtration. À ce stade, le spa n'est plus fonctionnel à l'exception du mode «Smart Winter» et de la sortie pour lumières.
Générallement cette erreur provient des accessoires connectés dans le OUT8 (sortie directe, pas de relais). Déconnectez l'accessoire connecté dans le OUT8 (sortie directe, pas de relai) et activez à nouveau le mode apprentissage (learning) en appuyant sur n'importe qu'elle clé du clavier. Lorsque le mode apprentissage est terminé, l'accessoire qui était connecté à OUT8 peut être reconnecté. Si l'erreur persiste, remplacer le in.xm2™. Contactez un technicien de service de votre région.
UL
Échec de la mise à jour
Mise à jour complétée avec succès
Vérifiez la connexion entre les deux packs. Effectuez une inspection visuelle du câble et vérifier les pins du connecteur mâle et assurez-vous qu'ils ne sont pas tordus. Si l'erreur persiste, contactez votre marchand.
Spas visibles
En attente de la connexion avec le spa…
Traitement de l'eau
mercredi
Fin de semaine
Pour la fin de semaine
Configuration Wi-Fi
Wi-Fi visible
débutera à
A l'aide d'un thermomètre numérique, mesurez la température de l'eau et assurez-vous qu'elle soit en dessous de 40°C (104°F). Dans le cas contraire, ajoutez de l'eau froide au spa et laissez le chauffe-eau refroidir; réinitialisez le pack en utilisant le disjoncteur de courant. A cette étape, le message d'erreur devrait avoir disparu, le cas contraire, remplacez le in.therm™. Si le système est redevenu fonctionnel, à l'aide d'une pince ampèremétrique, assurez-vous que le in.therm™ se remet en marche lorsqu'il y a une demande de chaleur et qu'il s'arrête quand la température a atteint le point réglé. Si le système chauffe l'eau continuellement, remplacez le in.therm™. Contactez un technicien de service de votre région.
Oui
Présentement, il n'y a aucun spa de configuré. Vous devez ajouter un spa.
Votre entretien approche!
Vous allez retirer la dernière filtration de l'horaire. Êtes-vous certain?
Vous êtes connecté à
Une ancienne version du logiciel est active sur votre in.touch. Une mise à jour est nécessaire pour fonctionner avec cette application. Voulez-vous faire la mise à jour maintenant?
Votre entretien est requis!
Bienvenue sur votre in.touch
Économie activée
Paramètres d'usine
Veuillez sélectionner les jours, l’heure de début et de fin.
Veuillez sélectionner les jours, l’heure de début et la durée.
Une erreur est présente
Cliquez ici pour voir les détails
Erreur
Erreurs
Dépannage du spa
Quoi faire
Description
Le voltage d'entrée est trop bas.
Cliquez ici pour arrêter l'expérience
se terminera à
Économie
Économie d'énergie la semaine, retour en mode normal la fin de semaine.
Réduction de la temp. la semaine, retour en mode normal la fin de semaine.
Sélectionner votre expérience
Les horaires sont présentement envoyés au spa
Votre horaire ne contient aucune période de filtration. Il n'y aura aucune filtration d'exécutée si vous faites cette sélection. Êtes-vous certain?
Aucune Filtration
imgs/icons/img_InTouchLogofr.png
imgs/HelpView_Adhocfr.png
imgs/HelpView_Wififr.png
Pas de réseau détecté
Désolé, vous n'êtes pas connecté à un réseau Wi-Fi. Assurez-vous que votre iPhone/iPod/iPad est connecté à un réseau Wi-Fi et redémarrez l'application.
Désolé, vous n'êtes pas connecté à un réseau. Assurez-vous que votre iPhone/iPod/iPad est connecté à un réseau Wi-Fi ou 3G et redémarrez l'application.
Désolé, vous n'êtes pas connecté à un réseau Wi-Fi. Assurez-vous que l'Android est connecté à un réseau Wi-Fi et redémarrez l'application.
Désolé, vous n'êtes pas connecté à un réseau. Assurez-vous que l'Android est connecté à un réseau Wi-Fi ou 3G et redémarrez l'application.
En attente de la connexion au réseau…
Le mode «Smart Winter» est actif
La période de purge est de
Encryption du Wi-Fi
S.V.P. entrez le mot de passe du Wi-Fi
Confirmation
S.V.P. confirmez le mot de passe du Wi-Fi
Confirmation d'une erreur
Désolé, le mot de passe du Wi-Fi n'est pas valide. S.V.P. réessayez…
Connexion perdue
Le spa en fonction a été déconnecté.
Mise à jour en cours (Le temps d'attente peut durer jusqu'à 5 minutes)
Mise à jour en cours\r\n(Le temps d'attente peut durer jusqu'à 2 minutes)
Mise à jour en cours\r\n
Échec de la mise à jour
La mise à jour de votre in.touch n'a pas fonctionné. Il est peut-être revenu en mode ad hoc. Veuillez consulter la section Dépannage du TechBook pour réinitialiser la connexion (www.spavendor.example).
La mise à jour de votre in.touch n'a pas fonctionné. Il est peut-être revenu en mode ad hoc.
Réussite de la mise à jour
La mise à jour du in.touch a fonctionné. Un délai d'une minute est nécessaire pour faire la reconnexion.
Changement de réseau Wi-Fi
Votre spa est maintenant connecté sur une autre réseau Wi-Fi. Assurez-vous que votre iPhone/iPod/iPad est connecté au même réseau.
Retour au menu principal
Êtes-vous certain de vouloir utiliser
Désolé, la confirmation de votre mot de passe ne correspond pas. Veuillez réessayer...
Pas de spa dans Mes Spas
Erreur Wi-Fi
Désolé, mais pour ajouter un spa, vous devez être connecté à un réseau Wi-Fi.
Pas possible d'ajouter d'autres entrées
Désolé, le nombre maximal d'entrées a été atteint.
Mot de passe invalide
Désolé, un mot de passe Wi-Fi ne peut être vide.
Veuillez entrer le nom que vous souhaitez attribuer à votre spa.
Localisateur de services
Trouvez les services les plus près.
Impossibilité de charger les cartes. S.V.P. s'assurer que votre connexion Internet est fonctionnelle.
Impossible d’identifier votre positionnement. S.V.P. valider que vous avez sélectionné les permissions permettant de vous positionner.
Itinéraire
Appeler
Zoomer pour obtenir les services
Manufacturier
Technicien
Magasin
Distributeur
Incapable de localiser
Le pressostat est fermé.
Le contrôleur électronique a détecté que le pressostat est fermé lorsque la pompe associée au chauffage ne fonctionne pas. Quand cette condition est rencontrée, seul le chauffe-eau est désactivé. Les autres accessoires du spa continuent de fonctionner.
Cette erreur disparaît lorsque le contrôleur électronique détecte que le pressostat est ouvert; Réinitialisez le disjoncteur. Si le problème persiste, contactez votre marchand.
Affichage du temps
Actuellement en 24hr
Actuellement en am/pm
Le niveau de signal de réception est excellent.
Le niveau de signal de réception est adéquat et le système ne nécessite aucune modification.
Le niveau de signal de réception est acceptable. Il est possible que vous subissiez des pertes de communications sporadiques ou des délais, principalement lors d’averses. Nous vous suggérons d’ajouter un répéteur Wi-Fi afin d'augmenter la force du signal ou d’approcher le routeur sans-fil de votre spa.
Le niveau de signal de réception est faible mais fonctionnel. Il est possible que vous subissiez des pertes de communications momentanées ou des délais. Nous vous suggérons d’ajouter un répéteur Wi-Fi afin d'augmenter la force du signal ou d’approcher le routeur sans-fil de votre spa.
Le niveau de signal de réception est trop faible pour que le in.touch fonctionne convenablement. Nous vous suggérons d’ajouter un répéteur Wi-Fi afin d'augmenter la force du signal ou d’approcher le routeur sans-fil de votre spa.
Rafraîchissement toutes les 6 secondes
Signal très faible
Signal faible
Signal moyen
Signal fort
Signal Excellent
Système in.touch incompatible
Plate-forme incompatible
La librairie est incompatible avec votre spa. S.V.P. assurez-vous que votre appareil est branché à Internet et redémarrer l’application in.touch.
Votre plate-forme semble incompatible avec le système in.touch. S.V.P. contacter votre vendeur.
Mise à jour complétée
La librairie la plus récente a été téléchargée. Vous pouvez configurer à nouveau votre spa. S.V.P. assurez-vous que votre iDevice est sur le même réseau que le module in.touch.
Réseau
Qualité du signal
Le signal de réception a été perdu. Nous vous suggérons d’ajouter un répéteur Wi-Fi afin d’augmenter la force du signal ou d’approcher le routeur sans-fil de votre spa.
Pas de signal
En attente de la connexion au réseau
Expérience sauvegardée
en cours
Téléchargement en cours...
img_intouchlogo_fr
Votre appareil ne peut faire d'appel téléphonique
Impossible de démarrer la mise-à-jour. S.V.P. redémarrer votre appareil et réessayer.
Remplacer l'ozonateur
Changer système Vision
Arrêt pour entretien
Arrêt de toutes les pompes! Appuyer sur Annuler pour retour à un usage normal.
Sélectionnez le nombre de jours entre les changement de votre ozonateur.
Sélectionnez le nombre de jours entre les entretiens de votre système Vision.
Votre ozonateur nécessite un maintenance
Votre système vision nécessite une maintenance
Démo Showroom
Code de démo ShowRoom
S.V.P. entrez le code
in.clear : Mauvaise alimentation électrique
Mauvaise alimentation électrique.
Brancher le cordon à une source 240VAC.
in.clear : Niveau de Bromicharge trop bas
Niveau de Bromicharge trop bas.
Ajouter du Bromicharge à l'eau du spa.
in.clear : Niveau Bromicharge trop haut
Niveau Bromicharge trop haut.
Ajouter de l'eau fraiche au spa.
in.clear : Il n'y a plus de circulation d'eau
in.clear : Perte de communication avec in.clear
Perte de communication avec in.clear.
Vérifier les branchements.
Erreur! Niveau de Bromicharge trop bas
Erreur! Niveau Bromicharge trop haut
Actuellement fermé
Actuellement ouvert
Votre spa n'est peut-être pas configuré. S.V.P. suivre les procédures pour configurer le in.touch.
À l'aide d'un ordinateur portable, télécharger le logiciel d'installation sur le site: www.spavendor.example
Suivre les instructions dans le logiciel téléchargé
Aller dans les réglages iPhone/iPod
Choisir 'WiFi'
Choisir le réseau 'in.touch'
Choisir votre réseau
Retourner à l'application
Votre spa n'est pas visible? Votre spa est peut-être déjà sur votre WiFi. S.V.P. suivre les procédures ci-dessous.
";

		#endregion

		#region deutch
		private string deutch = @"pub_worldfr.png
Verbunden
Suche Whirlpools ...
Tag(e)
wirklich aus Meine Whirlpool löschen? Sie haben keinen Zugriff mehr darauf, sofern Sie nicht das gleiche Netzwerk nutzen.
. Um Ihren Whirlpool zu finden, muss dieser das gleiche Netzwerk nutzen.
Ihrem Kalender wurde eine Erinnerung hinzugefügt
Es wurde über 30 Sekunden lang eine Temperatur von mindestens 46,4 °C (115,5 °F) erkannt, während die Stromaufnahme höher war als der in der Software für die Direktausgabe genannte Strom plus ein Ampere.
Information
Whirlpool Information
Neuen Whirlpool hinzufügen
Geben Sie kaltes Wasser in den Whirlpool und lassen Sie die Heizung abkühlen. Setzen Sie den Whirlpool mithilfe des Stromschutzschalters zurück. Sollte das Problem weiterhin bestehen, so wenden Sie sich an Ihren Händler.
Geben Sie kaltes Wasser in den Whirlpool und lassen Sie die Heizung abkühlen. Hierdurch sollte die Temperatur unter 46,4 °C (115,5 °F) fallen.\\r\\nTrennen Sie das/die Gerät(e) vom OUT8-Anschluss (Direktausgabe, kein Relais). Hierdurch sollte die Stromaufnahme unter den in der Software für die Direktausgabe genannten Strom plus ein Ampere fallen.\\r\\nSetzen Sie den Whirlpool anschließend zurück, indem Sie den Schutzschalter aus- und wieder einschalten.\\r\\nSollte das Problem weiterhin bestehen, so ersetzen Sie in.Xm2™. Wenn nicht, schließen Sie das/die Gerät(e) wieder an OUT8 an und setzen Sie den Whirlpool wieder zurück. Sollte der Fehler weiterhin auftreten, ersetzen Sie in.therm™. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Sparmodus hinzufügen
Filterung hinzufügen
An Spa hinzufügen
Nachdem der Whirlpool über mehrere Monate genutzt wurde, wird empfohlen, sich für eine Kontrolle Ihres Whirlpools an Ihren Händler zu wenden.
Während des Lernmodus wurde ein Fehler festgestellt
Während des Lernmodus wurde ein Fehler festgestellt
Soll der aktuelle Zeitplaneintrag gelöscht werden?
Sind Sie sicher, das Sie entfernen möchten
Unterwegs
Zurück
Einfach Filtration ohne Temperaturänderung.
Strandparty
Strandparty
Anfänger
Gebläse
Gebläse
Pumpe
Beleuchtung
Blubber und Lachen
Abbrechen
Name des Whirlpools ändern
Änderung nicht möglich
Ändern Sie in.therm™ oder in.Xm2™ für die entsprechende Version im Installationsland. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Wasser wechseln
Wasser wechseln
Wasserwechsel verschieben
Auf bevorstehende Wartung prüfen
Prüfen Sie die Eingangsanschlüsse, um sicherzustellen, dass diese richtig verkabelt wurden und fest sitzen. Lassen Sie die Stromleitungen von einem zugelassenen Elektriker auf ihre Qualität überprüfen.\\r\nIn Nordamerika sollten 240 V auf L1 und L2 anliegen, während 120 V zwischen jeder stromführende Leitung und der Nullleiter liegen.\\r\\nIn Europa müssen bei einer Einzelphaseninstallation 230 V zwischen der stromführenden Leitung und dem Nullleiter anliegen. Bei Mehrphaseninstallationen müssen 230 V zwischen jeder stromführenden Leitung und dem Nullleiter, und 400 V zwischen jeder stromführenden Leitung anliegen. Sollte das Problem weiterhin bestehen, so wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Prüfung
Überprüfung verschieben
Anzahl der Tage zwischen einer Filterreinigung wählen
Anzahl der Tage zwischen einer Filterspülung wählen
Anzahl der Tage zwischen einer Prüfung des Whirlpools wählen
Anzahl der Tage zwischen einem Wasserwechsel wählen
Filter reinigen
Reinigungs verschieben
Schließen
Kommunikationsfehler zwischen in.Xm2™ und in.therm™
Kommunikationsfehler zwischen dem Haupt- und dem Nebengerät.
Es gibt ein Kommunikationsproblem zwischen in.Xm2™ und in.therm™.
Es gibt ein Kommunikationsproblem zwischen dem Haupt und dem Nebengerät.
An Wochentagen zwischen den Spitzenzeiten im Sparmodus.
An Wochentagen im Sparmodus, am Wochenende wieder normal.
Kühlen auf
Aktuelles Netzwerk:
Derzeit in °C
Derzeit in °F
Tag(e)
Löschen
Zeitplan löschen
Ziehen Sie das Niederspannungskabel für die Fernheizung und nehmen Sie eine Sichtprüfung der Stifte des Steckanschlusses vor, um sicherzustellen, dass diese nicht verbogen sind. Schließen Sie das Niederspannungskabel für die Fernheizung wieder an und ziehen Sie leicht an dem Kabel, um sicherzustellen, dass der Anschluss fest sitzt. Sobald die Fernheizung erkannt wurde, wird das System automatisch zurückgesetzt. Sollte das Problem hierdurch nicht behoben werden können, so ist die Ursache hierfür vermutlich das in.therm™. Ersetzen Sie dieses zuerst. Das Problem kann jedoch auch vom in.Xm2™ herrühren. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
NICHT INS WASSER STEIGEN! Es wurde eine Hardware-Fehler erkannt.
NICHT INS WASSER STEIGEN! Obergrenzen-Schaltkreis wurde durch das Nebengerät ausgelöst.
NICHT INS WASSER STEIGEN! Obergrenzen-Schaltkreis wurde ausgelöst.
NICHT INS WASSER STEIGEN! Obergrenzen-Schaltkreis wurde ausgelöst. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
NICHT INS WASSER STEIGEN! Die Wassertemperatur des Whirlpools ist höher als 44,5 °C (112,5 °F).
NICHT INS WASSER STEIGEN! Das Nebengerät meldet eine zu hohe Wassertemperatur des Whirlpools.
NICHT INS WASSER STEIGEN! Die Wassertemperatur des Whirlpools ist zu hoch. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Vergessen Sie nicht, Ihren Filter zu reinigen
Vergessen Sie nicht, Ihren Filter zu spülen
Vergessen Sie nicht, das Wasser zu wechseln
Es ist eine Prüfung Ihres Whirlpools fällig
Fertig
Entleeren Sie Ihren Whirlpool und füllen Sie ihn mit frischem Wasser auf. Warnung: Lesen Sie für diesen Vorgang das Benutzerhandbuch des Whirlpools.
Dauer
Sparmodus
Sparzeitplan
Bearbeiten
Erhöhte Innentemperatur
Erhöhte Innentemperatur (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Erhöhte Innentemperatur vom Nebengerät
Beenden
Energieeinsparung
Täglich
Erfahrungen
Meine Whirlpool
Filterung
Filterungszeitplan
Filterungszeit
Whirlpool-Konfiguration
für
Freitag
Sanfte Bewegung
Sanfte Bewegung
Hardware- und Firmware-Versionen
Es wurde ein Hardware-Fehler erkannt
Es wurde ein Hardware-Fehler erkannt (Relais blockiert)
Es wurde ein Hardware-Fehler erkannt (Thermosicherung)
Es wurde eine Hardware-Fehler erkannt (Thermistor)
Heizung angehalten
Heizen auf
Für Sie
Für Sie
Hoch
Hoch
GEFAHR. BENUTZEN SIE DEN WHIRLPOOL NICHT, SOLANGE DAS PROBLEM NICHT BEHOBEN WURDE! Das Nebengerät hat einen Hardware-Fehler erkannt.
GEFAHR. BENUTZEN SIE DEN WHIRLPOOL NICHT, SOLANGE DAS PROBLEM NICHT BEHOBEN WURDEN! Es wurde eine Hardware-Fehler erkannt. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Das Nebengerät hat einen Hardware-Fehler erkannt.
Es wurde eine Hardware-Fehler erkannt. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Der Obergrenzen-Schaltkreis wurde ausgelöst
Für Ihn
Für Ihn
Seine idealen Therapieeinstellungen
in.therm
Tidewell Link
Inkompatibilität zwischen in.Xm2™ und in.therm™
Inkompatibilität zwischen den in.Xm2™- und in.therm™-Modellen
Die Eingangsspannung ist zu gering.
Problem mit der Eingangsspannung
in.xe
in.xm
InXm2™-Sicherung Nr. 1 ist durchgebrannt
InXm2™-Sicherung Nr. 1 ist durchgebrannt.\\r\nBei nordamerikanischem in.Xm2™: Diese Sicherung regelt die Spannung für alle LC-Anschlüsse.\\r\n Bei europäischem in.Xm2™: Diese Sicherung regelt die Spannung zum HC-Anschluss OUT1 (gewöhnlich Pumpe Nr. 1) und zu den LC-Anschlüssen OUT6, OUT7 und OUT8.
InXm2™-Sicherung Nr. 2 ist durchgebrannt
InXm2™-Sicherung Nr. 2 ist durchgebrannt.\\r\nBei nordamerikanischem in.xm2™: Diese Sicherung regelt die Spannung zu den HC-Anschlüssen von Pumpe Nr. 2 und Pumpe Nr. 3.\\r\\nBei europäischem in.Xm2™: Diese Sicherung regelt die Spannung zum HC-Anschluss OUT2 und zu den LC-Anschlüssen OUT4 und OUT5.
InXm2™-Sicherung Nr. 3 ist durchgebrannt
InXm2™-Sicherung Nr. 3 ist durchgebrannt.\\r\nBei nordamerikanischem in.xm2™: Diese Sicherung regelt die Spannung zum HC-Anschluss von Pumpe Nr. 1.\\r\\nBei europäischem in.Xm2™: Diese Sicherung regelt die Spannung zum HC-Anschluss OUT3 und zur Heizung.
in.yt
Kinder
Kinder
Beleuchtung 2
Stufe 1: Die Wassertemperatur des Whirlpools ist höher als 42 °C (108 °F). Dies ist gewöhnlich auf sehr heißes Wetter in Kombination mit langen Filterzyklen zurückzuführen. Unter diesen Bedingungen bleibt die Funktionsweise bestehen.\\r\nStufe 2: Die Wassertemperatur des Whirlpools ist höher als 44,7°C (112,5 °F). Dies ist gewöhnlich auf sehr heißes Wetter in Kombination mit langen Filterzyklen zurückzuführen. Unter diesen Bedingungen funktioniert nichts, mit Ausnahme des Smart-Winter-Modus und der Beleuchtung.
Beleuchtung
Verbunden
Niedrig
Niedrig
MAC-Adresse
Wartung
Vergewissern Sie sich, dass die mit der Heizung verbundene Pumpe (Pumpe Nr. 1 oder Umwälzpumpe) in Betrieb ist. Vergewissern Sie sich, dass sie ausreichend Wasser bewegt (mindestens 68 l/Min.). Vergewissern Sie sich, dass die Wasserventile geöffnet sind. Vergewissern Sie sich, dass kein Lufteinschluss vorliegt (und dass keine Fremdkörper den Wasserdurchfluss innerhalb des in.therm™ blockieren). Sollten alle oben genannten Punkte in Ordnung sein, so setzen Sie den Schutzschalter zurück. Sollte der Fehler innerhalb von 15 Minuten nach dem Zurücksetzen des Schutzschalters erneut auftreten, so ersetzen Sie in.therm™. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Mittel
Mittel
Mo.-Fr.
Montag
Meine Whirlpool
Nächste Maßnahme:
Nein
Kein Durchfluss
Kein Durchfluss (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Seit über zwei Stunden kein Durchfluss
Seit über zwei Stunden kein Durchfluss. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Das Nebengerät meldet seit über zwei Stunden keinen Durchfluss.
Das Nebengerät meldet keinen Durchfluss.
Kein Zeitplan (hinzufügen)
Kein Whirlpool gefunden ...
Keine Wasserreinigung ausgewählt
Aus
Aus
Ok
Altes Tidewell Link gefunden
Update des alten Tidewell Link
Ein
Ein
Einer der vier folgenden Schaltkreise ist defekt oder hat einen falschen Wert übermittelt.\\r\\n1. Regulierungssonde\\r\\n2. Triac-Temperatursonde\\r\\n3. Triac-Überhitzungsmesskreis\\r\\n4. Kinetischer Überhitzungsmesskreis.
Einer der folgenden Schaltkreise ist defekt oder hat einen falschen Wert übermittelt.\\r\\n1. Regulierungssonde\\r\\n2. Kinetischer Überhitzungsmesskreis.
Eine der Temperatursonden oder der Erkennungsmesskreise des Nebengeräts ist defekt. NICHT INS WASSER STEIGEN, da die tatsächliche Wassertemperatur unbekannt ist.
Eine der Temperatursonden oder der Erkennungsmesskreise ist defekt. NICHT INS WASSER STEIGEN, da die tatsächliche Wassertemperatur unbekannt ist.
Eine der Temperatursonden oder der Erkennungsmesskreise ist defekt. NICHT INS WASSER STEIGEN, da die tatsächliche Wassertemperatur unbekannt ist. (Bei einem Schwimm-Spa bedeutet dies, dass der Fehler vom Hauptgerät herrührt)
Ein oder mehrere Zubehörteil(e) mit Anschluss an Sicherung Nr. 1 zieht/ziehen zu viel Strom. Die Sicherungen werden nur im Lern-/Testmodus getestet.
Ein oder mehrere Zubehörteil(e) mit Anschluss an Sicherung Nr. 2 zieht/ziehen zu viel Strom. Die Sicherungen werden nur im Lern-/Testmodus getestet.
Ein oder mehrere Zubehörteil(e) mit Anschluss an Sicherung Nr. 3 zieht/ziehen zu viel Strom. Die Sicherungen werden nur im Lern-/Testmodus getestet.
Überfällig seit
Überfällig seit
Jet Pumpe 1
Jet Pumpe 2
Jet Pumpe 3
Jet Pumpe 4
Jet Pumpe 5
Bitte geben Sie an, wo die aktuellen Whirlpool-Einstellungen Erlebnis gespeichert werden sollen
Bitte wählen Sie Ihren Whirlpool aus
Konservator
Verringert die Temperatur, wenn Sie nicht zuhause sind.
Entspannung
Entspannung
Entspannung für ihre Stimmung
Erinnerung
Erinnerung hinzugefügt
Aus Meine Whirlpool entfernen
Entfernen Sie Ihren Filter und legen Sie ihn in einer Filterreinigungslösung ein. Warnung: Lesen Sie für diesen Vorgang das Benutzerhandbuch des Whirlpools.
Entfernen Sie Ihren Filter und spülen Sie ihn mit frischem Wasser aus. Warnung: Lesen Sie für diesen Vorgang das Benutzerhandbuch des Whirlpools.
Ersetzen Sie die durchgebrannte Sicherung F1 durch eine Sicherung mit identischem Nennwert (siehe Aufkleber auf der inneren Frontabdeckung für entsprechenden Sicherungswert). Wenn die neue Sicherung ebenfalls durchbrennt, trennen Sie alle daran angeschlossenen Zubehörteile. Ersetzen Sie die Sicherung und schließen Sie alle Komponenten wieder an. Schließen Sie diese dabei nacheinander ein, bis die Sicherung erneut durchbrennt. Ersetzen Sie die Komponente, die zum Durchbrennen der Sicherung führt. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Ersetzen Sie die durchgebrannte Sicherung F2 durch eine Sicherung mit identischem Nennwert (siehe Aufkleber auf der inneren Frontabdeckung für entsprechenden Sicherungswert). Wenn die neue Sicherung ebenfalls durchbrennt, trennen Sie alle daran angeschlossenen Zubehörteile. Ersetzen Sie die Sicherung und schließen Sie alle Komponenten wieder an. Schließen Sie diese dabei nacheinander ein, bis die Sicherung erneut durchbrennt. Ersetzen Sie die Komponente, die zum Durchbrennen der Sicherung führt. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Ersetzen Sie die durchgebrannte Sicherung F3 durch eine Sicherung mit identischem Nennwert (siehe Aufkleber auf der inneren Frontabdeckung für entsprechenden Sicherungswert). Wenn die neue Sicherung ebenfalls durchbrennt, trennen Sie alle daran angeschlossenen Zubehörteile. Ersetzen Sie die Sicherung und schließen Sie alle Komponenten wieder an. Schließen Sie diese dabei nacheinander ein, bis die Sicherung erneut durchbrennt. Ersetzen Sie die Komponente, die zum Durchbrennen der Sicherung führt. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Erforderlich in
Erforderlich in
Setzen Sie den Schutzschalter zurück. Vergewissern Sie sich, dass die mit der Heizung verbundene Pumpe (Pumpe Nr. 1 oder Umwälzpumpe) in Betrieb ist. Vergewissern Sie sich, dass sie ausreichend Wasser bewegt (mindestens 68 l/Min.). Vergewissern Sie sich, dass die Wasserventile geöffnet sind. Vergewissern Sie sich, dass kein Lufteinschluss vorliegt (und dass keine Fremdkörper den Wasserdurchfluss innerhalb der Heizung blockieren). Sollten alle oben genannten Punkte in Ordnung sein, so setzen Sie den Schutzschalter zurück. Sollte der Fehler weiterhin auftreten, so wenden Sie sich an Ihren Händler.
Spülung
Spülung verschieben
Filter spülen
Samstag
Speichern
Erlebnis speichern
Suche nach WLAN ...
Temperatur einstellen
Ihren Router für den Internetzugang einrichten
Ihr Wasserreinigungsprofil einrichten
Einstellungen
Tauchen Sie in wohltuend warmes Wasser ein
Sie müssen das gleiche Netzwerk wie Ihr Whirlpool nutzen, um die WLAN-Einstellungen ändern zu können
Wie soll es/er heißen?
WHIRLPOOL-WARTUNG
Wassertemperatur des Whirlpools ist zu hoch
Starten
Starke Massage für jedermann
Sonntag
Hohe Energieeinsparung
angehalten
Tippen Sie hier, um Ihre Wasserreinigung auszuwählen
Temp. Nicht verfügbar
Temperatur
Temperatursonde oder Erkennungsmesskreis defekt
Temperatureinheit
Die elektronische Steuerung hat ein blockiertes Relais entdeckt, das zu einer überhöhten Wassertemperatur des Whirlpools führte. Der Betrieb wird komplett eingestellt, mit Ausnahme der Beleuchtung.
Die elektronische Steuerung hat festgestellt, dass die interne Schutzsicherung durchgebrannt ist. Dies ist auf eine überhöhte Innentemperatur zurückzuführen. Der Betrieb wird komplett eingestellt, mit Ausnahme der Beleuchtung.
Die elektronische Steuerung hat festgestellt, dass der On-Board-Raumtemperatursensor defekt ist. Der Whirlpool funktioniert normal, geht jedoch von den ungünstigsten Raumtemperaturbedingungen aus. Im Smart-Winter-Modus erfolgt alle 15 Minuten ein Spüldurchgang.
Die elektronische Steuerung ist nicht mehr sicher und muss ersetzt werden. Wenden Sie sich an Ihren Händler.
Der Obergrenzen-Schaltkreis wurde ausgelöst, da die Temperatur am Obergrenzensensor 50 °C (122 °F) erreicht hat.
Der Obergrenzen-Schaltkreis wurde ausgelöst. Der Betrieb wird komplett eingestellt, mit Ausnahme der Beleuchtung.
Das in.therm™ erkennt keinen Wasserdurchfluss. Unter diesen Bedingungen erfolgt die Durchflussprüfung alle 15 Minuten.
Stufe 1: Die Innentemperatur des in.Xm2™ ist höher als 90 °C (194 °F). Dies ist höchstwahrscheinlich darauf zurückzuführen, dass der Whirlpool die Hitze nicht verteilen kann. Unter diesen Bedingungen ist nur die Beleuchtung ausgeschaltet.\\r\\nStufe 2: Die Innentemperatur des in.Xm2™ ist höher als 100°C (212°F). Dies ist höchstwahrscheinlich darauf zurückzuführen, dass der Whirlpool die Hitze nicht verteilen kann. Unter diesen Bedingungen sind alle Funktionen ausgeschaltet.
Der Klang und das Gefühl von fließendem Wasser
Der Whirlpool hat seit über zwei Stunden keinen Wasserfluss durch seine Heizung erkannt. Unter diesen Bedingungen wird der Betrieb eingestellt, mit Ausnahme der Beleuchtung. Das System wird alle 2 Stunden 10 Minuten lang wieder in Betrieb genommen.
Der Whirlpool erkennt keinen Wasserfluss durch seine Heizung. Unter diesen Bedingungen erfolgt die Durchflussprüfung alle 15 Minuten.
Die Innentemperatur des Whirlpools ist zu hoch. Der Betrieb ist eingestellt, einschließlich des Smart-Winter-Modus.
Ein CE-in.therm™ ist an einem UL-in.Xm2™ angeschlossen, oder umgekehrt.
Es erfolgt eine Stromaufnahme, wenn keine Zubehörteile angeschlossen sind.
Dieser Fehler wird automatisch behoben, wenn die Fehlerbedingung nicht mehr vorhanden ist. Entfernen Sie die Whirlpool-Abdeckung und füllen Sie den Whirlpool bei Bedarf mit kaltem Wasser. Sollte das Problem weiterhin bestehen, so wenden Sie sich an Ihren Händler.
Dieser Fehler wird automatisch behoben, wenn die Fehlerbedingung nicht mehr vorhanden ist. Entfernen Sie die Whirlpool-Abdeckung und füllen Sie den Whirlpool bei Bedarf mit kaltem Wasser. Die Whirlpool-Filterungsdauer oder das Filterungsintervall muss möglicherweise verringert werden. Sollte das Problem weiterhin bestehen, so wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Dieser Fehler wird automatisch behoben, wenn die Fehlerbedingung nicht mehr vorhanden ist. Öffnen Sie die Whirlpool-Abdeckung und lassen Sie das System abkühlen. Sollte der Fehler weiterhin auftreten, so wenden Sie sich an Ihren Händler.
Dieser Fehler wird automatisch behoben, wenn die Fehlerbedingung nicht mehr vorhanden ist. Öffnen Sie die Whirlpool-Abdeckung und lassen Sie das System abkühlen. Sollte das Problem weiterhin bestehen, so wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Dieser Hinweis wird automatisch gelöscht, wenn die Bedingungen nicht mehr vorhanden sind. Setzen Sie den Schutzschalter zurück. Sollte der Fehler weiterhin bestehen, so ersetzen Sie das in.therm™. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Dieser Hinweis wird automatisch gelöscht, wenn die Bedingungen nicht mehr vorhanden sind. Setzen Sie den Schutzschalter zurück. Sollte der Fehler weiterhin bestehen, so wenden Sie sich an Ihren Händler.
Donnerstag
bis
Dienstag
Dies ist gewöhnlich auf sehr heißes Wetter in Kombination mit langen Filterzyklen zurückzuführen. Unter diesen Bedingungen funktioniert nichts, mit Ausnahme des Smart-Winter-Modus und der Beleuchtung.
Dieser Fehler ist gewöhnlich auf ein Zubehörteil zurückzuführen, das an OUT8 (Direktausgabe, kein Relais) angeschlossen ist. Trennen Sie das an OUT8 (Direktausgabe, kein Relais) angeschlossene Zubehörteil und starten Sie den Lernmodus erneut, indem Sie kurz auf eine beliebige Taste drücken. Sobald der Lernvorgang abgeschlossen ist, kann das Zubehörteil wieder an OUT8 angeschlossen werden. Sollte der Fehler weiterhin bestehen, so ersetzen Sie das in.Xm2™. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
UL
Update fehlgeschlagen
Update erfolgreich
Prüfen Sie die Verbindung zwischen den beiden Geräten. Nehmen Sie eine Sichtprüfung des Kabels vor und prüfen Sie die Stifte des Steckers, um sicherzustellen, dass diese nicht verbogen sind. Sollte der Fehler weiterhin auftreten, so wenden Sie sich an Ihren Händler.
Sichtbare Whirlpools
Warte auf Verbindung mit Whirlpool ...
Wasserreinigung
Mittwoch
Wochenende
Wochenender
WLAN-Verbindung
WLAN in Reichweite
beginnt um
Messen Sie die Wassertemperatur mithilfe eines digitalen Thermometers und vergewissern Sie sich, dass diese unter 40 °C (104 °F) liegt. Wenn nicht, geben Sie kaltes Wasser in den Whirlpool und lassen Sie die Heizung abkühlen. Setzen Sie den Whirlpool mithilfe des Stromschutzschalters zurück. Hierdurch sollte der Fehler behoben werden. Wenn nicht, so ersetzen Sie das in.therm™. Sollte das System den normalen Betrieb wieder aufgenommen haben, vergewissern Sie sich mithilfe eines Amperemeters (festklammern), dass das in.therm™ bei einer Heizanfrage startet, und stoppt, wenn die Wassertemperatur den Sollwert erreicht hat. Sollte es durchgehend heizen, so ersetzen Sie das in.therm™. Wenden Sie sich an einen Service-Techniker in Ihrer Nähe.
Ja
Es sind derzeit keine Whirlpools konfiguriert. Sie müssen einen Whirlpool hinzufügen.
Es steht eine Wartung bevor!
Sie sind dabei, Ihren letzten Filterungseintrag zu entfernen. Soll dieser wirklich gelöscht werden?
Sie sind verbunden mit
Ihr Tidewell Link läuft derzeit mit veralteter Firmware. Sie müssen es aktualisieren, um es mit der aktuellen Anwendungen nutzen zu können. Möchten Sie es jetzt aktualisieren?
Ihre Wartung ist fällig!
Willkommen bei Tidewell Link
Sparmodus ist aktiv
Werkseinstellungen
Bitte wählen Sie die Tage, die Startzeit und die Endzeit aus.
Bitte wählen Sie die Tage, die Startzeit und die Dauer aus.
Eine Fehlerbedingung liegt derzeit vor.
Tippen Sie hier, um Einzelheiten zu erfahren
Fehler
Fehler
Whirlpool-Fehlerbehebung
Was zu tun ist
Beschreibung
Die Eingangsspannung ist zu gering.
Tippen Sie hier, um dies zu stoppen
stoppt um
Sparmodus
Sparmodus an Wochentagen, am Wochenende wieder normal.
Temperatur während der Woche verringern, am Wochenende wieder normal.
Bitte wählen Sie Ihre Stimmung aus
Bitte warten Sie, während die Zeitpläne für Ihren Whirlpool aktualisiert werden
Sie sind dabei, einen Zeitplan ohne Filterungszeit einzurichten. Bei dieser Auswahl erfolgt keine Filterung. Sind Sie sicher?
Keine Filterung
imgs/icons/img_InTouchLogo.png
imgs/HelpView_Adhoc.png
imgs/HelpView_Wifi.png
Kein Netzwerk erkannt
Sie sind leider nicht mit WLAN verbunden. Bitte vergewissern Sie sich, dass Ihr iPhone/iPod/iPad mit einem WLAN-Netzwerk verbunden ist, und starten Sie die Software neu.
Sie sind leider nicht mit einem Netzwerk verbunden. Bitte vergewissern Sie sich, dass Ihr iPhone/iPod/iPad entweder mit einem WLAN- oder einem 3G-Netzwerk verbunden ist, und starten Sie die Software neu.
Sie sind leider nicht mit WLAN verbunden. Bitte vergewissern Sie sich, dass Ihr Android-Gerät mit einem WLAN-Netzwerk verbunden ist, und starten Sie die Software neu.
Sie sind leider nicht mit einem Netzwerk verbunden. Bitte vergewissern Sie sich, dass Ihr Android-Gerät entweder mit einem WLAN- oder einem 3G-Netzwerk verbunden ist, und starten Sie die Software neu.
Bitte warten Sie, während eine Verbindung zum Netzwerk hergestellt wird ...
Smart-Winter-Modus aktiv
Spülzeitraum:
WLAN-Verschlüsselung
Bitte WLAN-Passwort eingeben
Bestätigung
Bitte WLAN-Passwort bestätigen
Bestätigungsfehler
Ihre WLAN-Passwortbestätigung stimmt leider nicht überein. Bitte versuchen Sie es erneut ...
Verbindung abgebrochen
Die Verbindung zum aktuellen Whirlpool ist abgebrochen
Update läuft. (Kann bis zu 5 Minuten dauern)
Update läuft. \r\n (Kann bis zu 2 Minuten dauern)
Update läuft\r\n
Tidewell Link-Update fehlgeschlagen
Ihr Tidewell Link konnte nicht aktualisiert werden Es ist möglicherweise in den Ad-hoc-Modus gewechselt. Bitte lesen Sie den Abschnitt Fehlerbehebung im TechBook, um die Verbindung wiederherzustellen. (www.spavendor.example)
Ihr Tidewell Link konnte nicht aktualisiert werden Es ist möglicherweise in den Ad-hoc-Modus gewechselt.
Tidewell Link-Update erfolgreich
Ihr Tidewell Link wurde erfolgreich aktualisiert. Bitte gedulden Sie sich eine Minute, bis die Verbindung zum Tidewell Link wiederhergestellt wurde.
WLAN-Einstellungen ändern
Ihr Whirlpool wurde nun auf ein anderes WLAN-Netzwerk umgestellt. Bitte vergessen Sie nicht, Ihr iPod/iPhone auf das gleiche Netzwerk umzustellen.
Zurück zum Hauptmenü
Wirklich verwenden?:
Ihre WLAN-Passwortbestätigung stimmt leider nicht überein. Bitte versuchen Sie es erneut ...
Kein pool in Meine Whirlpool
WLAN-Fehler
Um einen neuen Whirlpool hinzufügen zu können, müssen Sie mit einem WLAN-Netzwerk verbunden sein.
Es können keine weiteren Zeitplan-Einträge hinzugefügt werden
Sie haben leider die maximale Anzahl an Einträgen erreicht.
Ungültiges Passwort
Das WLAN-Passwort darf nicht leer sein. Bitte versuchen Sie es erneut.
Bitte geben Sie den gewünschten Namen für diesen Whirlpool ein.
Service-Suche
Services in Ihrer Nähe finden
Karten konnten nicht geladen werden. Bitte vergewissern Sie sich, dass Sie mit dem Internet verbunden sind.
Ihr Standort konnte nicht gefunden werden. Bitte vergewissern Sie sich, dass die Standortdienste auf Ihrem Gerät aktiviert sind.
Anleitungen
Anrufen
Bitte vergrößern, um Läden in der Nähe zu sehen
Hersteller
Techniker
Laden/Techniker
Vertriebshändler
Konnte nicht gefunden werden:
Der Druckschalter ist geschlossen.
Die elektronische Steuerung hat einen geschlossenen Druckschalter erkannt, wenn die mit der Heizung verbundene Pumpe nicht in Betrieb ist. Wenn diese Bedingung eintritt, wird lediglich die Wasserheizung abgeschaltet. Die anderen Zubehörteile des Whirlpools bleiben in Betrieb.
Dieser Fehler wird automatisch behoben, wenn die elektronische Steuerung einen offenen Druckschalter erkennt. Setzen Sie den Schutzschalter zurück. Sollte der Fehler weiterhin bestehen, so wenden Sie sich an Ihren Händler.
Zeitstandard
Derzeit im 24-Std.-Modus
Derzeit im 12-Std.-Modus
Sie haben einen hervorragenden Signalempfang.
Sie haben einen guten Signalempfang. Es ist keine Änderung Ihrer Einstellungen notwendig.
Sie haben einen akzeptablen Signalempfang. Es kann zu Kommunikationsabbrüchen oder -verzögerungen kommen, insbesondere bei Stürmen. Um die Signalstärke zu erhöhen, empfehlen wir, einen WLAN-Verstärker zu installieren oder den WLAN-Router näher an den Whirlpool zu versetzen.
Sie haben einen schwachen Signalempfang, das System funktioniert jedoch. Es kann zu vorübergehenden Kommunikationsabbrüchen oder -verzögerungen kommen. Um die Signalstärke zu erhöhen, empfehlen wir, einen WLAN-Verstärker zu installieren oder den WLAN-Router näher an den Whirlpool zu versetzen.
Das Tidewell Link kann nicht richtig funktionieren, da der Signalempfang zu schwach ist. Um die Signalstärke zu erhöhen, empfehlen wir, einen WLAN-Verstärker zu installieren oder den WLAN-Router näher an Ihren Whirlpool zu versetzen.
Wird alle 6 Sekunden aktualisiert
Sehr schwaches Signal
Schwaches Signal
Durchschnittliches Signal
Gutes Signal
Hervorragendes Signal
Tidewell Link-System inkompatibel
Inkompatibles Gerät
Die aktuelle Bibliothek ist nicht mit Ihrem Whirlpool kompatibel. Bitte vergewissern Sie sich, dass Ihr Gerät mit dem Internet verbunden ist, und starten Sie die Tidewell Link-Anwendung neu.
Ihr Gerät scheint nicht mit dem Tidewell Link-System kompatibel zu sein. Bitte wenden Sie sich an Ihren Händler.
Upgrade erfolgreich
Es wurde die aktuellste Bibliothek heruntergeladen. Sie können nun erneut versuchen, Ihren Whirlpool zu konfigurieren. Bitte vergewissern Sie sich, dass Ihr iPhone/iPad/iPod mit dem gleichen Netzwerk verbunden ist wie Ihr Tidewell Link-Modul.
Netzwerk
Signalqualität
Das Tidewell Link kann nicht richtig funktionieren, da kein Signal empfangen wird. Um die Signalstärke zu erhöhen, empfehlen wir, einen WLAN-Verstärker zu installieren oder den WLAN-Router näher an Ihren Whirlpool zu versetzen.
Kein Signal
Warte auf Verbindung
Erlebnis gespeichert
In Bearbeitung ...
Wird geladen ...
img_intouchlogo_en
Über dieses Gerät sind keine Anrufe möglich
Firmware-Update kann nicht gestartet werden. Bitte setzen Sie Ihr Gerät zurück und versuchen Sie es erneut.
Ozongenerator ersetzen
Vision-Kartusche ersetzen
Standby-Modus
Alle Pumpen aus! Drücken Sie Abbrechen, um den Standby-Modus zu verlassen.
Anzahl der Tage zwischen einem Wechsel des Ozongenerators wählen
Anzahl der Tage zwischen einem Wechsel der Kartusche wählen
Ihr Ozongenerator muss gewartet werden
Ihr Vision-System muss gewartet werden
Vorführraum-Demo
Code Vorführraum-Demo
Bitte geben Sie Ihren Code ein
in.clear: Problem mit dem Leistungseingang
Problem mit dem Leistungseingang.
Schließen Sie das Netzkabel an eine 240 V AC-Stromquelle an.
in.clear: Bromicharge-Konzentration zu gering
Bromicharge-Konzentration zu gering.
Geben Sie Bromicharge in das Whirlpool-Wasser.
in.clear: Bromicharge-Konzentration zu hoch
Bromicharge-Konzentration zu hoch.
Geben Sie frisches Wasser in den Whirlpool.
in.clear: Kein Durchfluss
in.clear: Kommunikation mit in.clear abgebrochen
Kommunikation mit in.clear abgebrochen.
Überprüfen Sie die Kabelanschlüsse.
FEHLER! Bromicharge-Konzentration zu gering
FEHLER! Bromicharge-Konzentration zu hoch
Derzeit AUS
Derzeit AN
Sie sehen Ihre Spa nicht? Es kann sein das Ihre Spa nicht richtig konfiguriert ist. Bitte folgen Sie diesen Anweisungen :
Sie herunterladen die 'Installation Software' Sie finden die Software auf www.spavendor.example
Sie starten das Programm und Sie folgen den Anweisungen
Gehen Sie zu iPhone /iPod Einstellungen
Wählen Sie 'WiFi'
Wählen Sie das 'in.touch' Netzwerk
Wählen Sie Ihr Netzwerk
Kehren Sie zurück zum dieser Anwendung
Sie sehen Ihre Spa nicht? Ihre Whirlpool kann schon verbunden sein mit Wi-Fi.
";
		#endregion

		public Dictionary<string, MultiLanguage> List = new Dictionary<string, MultiLanguage>();

		private DictRess()
		{
			string[] TemplateLines = template.Split('\n');
			string[] EnglishLines = english.Split('\n');
			string[] FrenchLines = french.Split('\n');
			string[] DeutchLines = deutch.Split('\n');

			for (int i = 0; i <= TemplateLines.GetUpperBound(0); i++)
			{
				if (!List.ContainsKey(TemplateLines[i]))
				{
					List.Add(TemplateLines[i], new MultiLanguage(EnglishLines[i], FrenchLines[i], DeutchLines[i]));
				}
			}
			
		} //constructor

		//
		// Summary:
		//  Support class for Dictionary Ressources
		public class MultiLanguage
		{
			public string[] Values = new string[3];

			public MultiLanguage(string english, string french, string deutch)
			{
				Values[0] = english;
				Values[1] = french;
				Values[2] = deutch;
			}
		} //class MultiLanguage

	}//class
}
