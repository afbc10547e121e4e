// Stand-in for the game itself: prints what it was started with and exits.
package net.minecraft.client.main;

import java.lang.management.ManagementFactory;
import java.util.Arrays;

public class Main
{
    public static void main(String[] args)
    {
        System.out.println("Game stand-in started with " + ManagementFactory.getRuntimeMXBean().getInputArguments()
            + " " + Arrays.toString(args));
    }
}
