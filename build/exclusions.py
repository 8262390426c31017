#!/usr/bin/env python3
"""Keeps build/exclude.txt: the first-commit files left out of the build.

The list has three sections: files left out for good (the other copy of a class that stands twice), the
first-commit files that do not compile yet, and new code written for them that waits for them.
  python3 build/exclusions.py             build; add each first-commit file that has an error; repeat until clean
  python3 build/exclusions.py --fresh     empty the last two sections first (after gaps are filled)
  python3 build/exclusions.py --park-new  new files whose errors come from the excluded files they use go in the
                                          third section (without it their errors are printed and the run stops)
"""
import os, re, subprocess, sys

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
listfile = os.path.join(root, "build", "exclude.txt")
KEPT, PENDING = "# left out for good: the other copy of a class that stands twice", "# not compiling yet"
PARKED = "# new code waiting for the excluded files it works with"
# The first commit's parts NNN_Name/ are now the folders of their namespace: NNN_Name/src/* is Name/* (or the
# folder RENAMED gives for its number) and NNN_Name/conf is Name/conf.
RENAMED = {"046": "piu_Pririfen", "054": "piu_Gueltes", "078": "TechUtils", "080": "upgrade_db", "085": "web_ui"}

def now(path):
    top, _, rest = path.partition("/")
    if not re.match(r"\d{3}_", top):
        return path
    return RENAMED.get(top[:3], top[4:]) + "/" + (rest[4:] if rest.startswith("src/") else rest)

first = set(map(now, subprocess.run(["git", "ls-tree", "-r", "--name-only", "48a0429"], cwd=root,
                                    capture_output=True, text=True, check=True).stdout.split()))
err = re.compile(r"^\s*(/[^(]+?)\(\d+,\d+\): error (\w+): (.*?) \[")

def load():
    kept, pending, parked, cur = [], [], [], None
    for l in (open(listfile) if os.path.exists(listfile) else []):
        l = l.strip()
        if l in (KEPT, PENDING, PARKED):
            cur = {KEPT: kept, PENDING: pending, PARKED: parked}[l]
        elif l:
            (pending if cur is None else cur).append(l)
    return kept, pending, parked

def save():
    with open(listfile, "w") as f:
        f.write(KEPT + "\n" + "".join(l + "\n" for l in sorted(set(kept))))
        f.write(PENDING + "\n" + "".join(l + "\n" for l in sorted(set(pending) - set(kept))))
        f.write(PARKED + "\n" + "".join(l + "\n" for l in sorted(set(parked))))

kept, pending, parked = load()
if "--fresh" in sys.argv:
    pending, parked = [], []
save()
extra = [a for a in sys.argv[1:] if a.startswith("-p:")]
while True:
    out = subprocess.run(["dotnet", "build", "build/Rensaren.sln", "-nologo", "-v:q", "-clp:NoSummary"] + extra,
                         cwd=root, capture_output=True, text=True).stdout
    bad, new_errors, other, newbad = set(), [], [], set()
    for line in out.splitlines():
        m = err.match(line)
        if not m:
            if " error " in line:
                other.append(line)
            continue
        rel = os.path.relpath(m.group(1), root)
        if rel in first:
            bad.add(rel)
        else:
            new_errors.append(line)
            newbad.add(rel)
    if newbad & set(parked):
        print("\n".join(sorted(set(new_errors))[:40]))
        print("a listed file is still compiled: is it outside the projects that read build/exclude.txt?")
        sys.exit(1)
    if new_errors and "--park-new" in sys.argv:
        print("\n".join(sorted(set(new_errors))[:40]))
        parked += sorted(newbad)
        new_errors = []
    if new_errors or (other and not bad and not newbad):
        print("\n".join(sorted(set(new_errors + other))[:200]))
        print("errors outside the first commit's files: fix them first")
        sys.exit(1)
    if not bad and not newbad:
        break
    pending += sorted(bad)
    save()
    print(f"excluded {len(bad)} more, {len(set(pending))} not compiling yet, {len(set(parked))} new files waiting",
          flush=True)
n = len([f for f in first - set(kept) - set(pending) if os.path.exists(os.path.join(root, f))])
print(f"clean: {n} of {len(first)} first-commit files compile, {len(set(kept))} left out for good, "
      f"{len(set(parked))} new files waiting")
