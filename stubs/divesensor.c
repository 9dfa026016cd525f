/* Stand-in for the Dive sensor library (a device): only the two functions TiltAround calls.
   This machine has no gyroscope, so get_error reports 1 and TiltAround steers by the accelerometer. */
void initialize_sensors(void)
{
}

int get_error(void)
{
    return 1;
}
